/// <summary>
/// Holds 51 string constants, each under a field named achievement_ plus a short phrase, so calling
/// code can refer to a value by field name instead of repeating the literal. The class is static
/// and declares nothing but constants. It has no state and no instances, and no order of calls
/// matters. Each value is the field name with its prefix removed, uppercased, and placed after
/// YOUR_ACHIEVEMENT_ID_.
/// </summary>
public static class GPGSIds {
    /// <summary>
    /// As a const, each value is copied into every place that reads it when that code is compiled.
    /// A changed value reaches other assemblies only after they are rebuilt. A const string can
    /// also serve as a switch case label.
    /// </summary>
    public const string achievement_ill_take_it = "YOUR_ACHIEVEMENT_ID_ILL_TAKE_IT";
    public const string achievement_the_end_of_the_world = "YOUR_ACHIEVEMENT_ID_THE_END_OF_THE_WORLD";
    public const string achievement_first_time_dealer = "YOUR_ACHIEVEMENT_ID_FIRST_TIME_DEALER";
    public const string achievement_you_help_me = "YOUR_ACHIEVEMENT_ID_YOU_HELP_ME";
    public const string achievement_industrious = "YOUR_ACHIEVEMENT_ID_INDUSTRIOUS";
    public const string achievement_pawn_dealer = "YOUR_ACHIEVEMENT_ID_PAWN_DEALER";
    public const string achievement_fallen_off_a_truck = "YOUR_ACHIEVEMENT_ID_FALLEN_OFF_A_TRUCK";
    public const string achievement_outta_here = "YOUR_ACHIEVEMENT_ID_OUTTA_HERE";
    public const string achievement_one_month_in_office = "YOUR_ACHIEVEMENT_ID_ONE_MONTH_IN_OFFICE";
    /// <summary>
    /// Comparing strings with == or string.Equals is ordinal and case-sensitive by default, so a
    /// value compared against one of these must match it exactly, letter case included.
    /// </summary>
    public const string achievement_diehard_fan = "YOUR_ACHIEVEMENT_ID_DIEHARD_FAN";
    public const string achievement_raiders_of_the_lost_ark = "YOUR_ACHIEVEMENT_ID_RAIDERS_OF_THE_LOST_ARK";
    public const string achievement_your_lucky_day = "YOUR_ACHIEVEMENT_ID_YOUR_LUCKY_DAY";
    public const string achievement_aaand_sold = "YOUR_ACHIEVEMENT_ID_AAAND_SOLD";
    public const string achievement_natural_born_dealer = "YOUR_ACHIEVEMENT_ID_NATURAL_BORN_DEALER";
    public const string achievement_five_of_a_kind = "YOUR_ACHIEVEMENT_ID_FIVE_OF_A_KIND";
    public const string achievement_ill_get_your_money_wait_here = "YOUR_ACHIEVEMENT_ID_ILL_GET_YOUR_MONEY_WAIT_HERE";
    public const string achievement_dirty_money = "YOUR_ACHIEVEMENT_ID_DIRTY_MONEY";
    public const string achievement_streetwise_dealer = "YOUR_ACHIEVEMENT_ID_STREETWISE_DEALER";
    public const string achievement_you_wont_have_my_money = "YOUR_ACHIEVEMENT_ID_YOU_WONT_HAVE_MY_MONEY";
    public const string achievement_now_serving_number_100 = "YOUR_ACHIEVEMENT_ID_NOW_SERVING_NUMBER_100";
    public const string achievement_a_vip_in_my_shop = "YOUR_ACHIEVEMENT_ID_A_VIP_IN_MY_SHOP";
    public const string achievement_who_needs_a_soul = "YOUR_ACHIEVEMENT_ID_WHO_NEEDS_A_SOUL";
    public const string achievement_its_over_nine_thousand = "YOUR_ACHIEVEMENT_ID_ITS_OVER_NINE_THOUSAND";
    public const string achievement_lawful_good = "YOUR_ACHIEVEMENT_ID_LAWFUL_GOOD";
    /// <summary>
    /// The shared achievement_ prefix keeps names like this one valid, since a C# identifier cannot
    /// begin with a digit such as the 1 in 100.
    /// </summary>
    public const string achievement_100_guaranteed = "YOUR_ACHIEVEMENT_ID_100_GUARANTEED";
    public const string achievement_im_a_billionaire = "YOUR_ACHIEVEMENT_ID_IM_A_BILLIONAIRE";
    public const string achievement_one_year_in_office = "YOUR_ACHIEVEMENT_ID_ONE_YEAR_IN_OFFICE";
    public const string achievement_no_one_can_scare_me = "YOUR_ACHIEVEMENT_ID_NO_ONE_CAN_SCARE_ME";
    public const string achievement_the_best_floor = "YOUR_ACHIEVEMENT_ID_THE_BEST_FLOOR";
    public const string achievement_full_team = "YOUR_ACHIEVEMENT_ID_FULL_TEAM";
    public const string achievement_triple_dip = "YOUR_ACHIEVEMENT_ID_TRIPLE_DIP";
    public const string achievement_shut_up_and_take_my_money = "YOUR_ACHIEVEMENT_ID_SHUT_UP_AND_TAKE_MY_MONEY";
    public const string achievement_mo_money_no_problems = "YOUR_ACHIEVEMENT_ID_MO_MONEY_NO_PROBLEMS";
    public const string achievement_smooth_criminal = "YOUR_ACHIEVEMENT_ID_SMOOTH_CRIMINAL";
    public const string achievement_let_me_show_you_something = "YOUR_ACHIEVEMENT_ID_LET_ME_SHOW_YOU_SOMETHING";
    public const string achievement_winner_winner_chicken_dinner = "YOUR_ACHIEVEMENT_ID_WINNER_WINNER_CHICKEN_DINNER";
    public const string achievement_i_will_accept_your_golden_credit_card = "YOUR_ACHIEVEMENT_ID_I_WILL_ACCEPT_YOUR_GOLDEN_CREDIT_CARD";
    public const string achievement_lock_stock_and_two_smoking_barrels = "YOUR_ACHIEVEMENT_ID_LOCK_STOCK_AND_TWO_SMOKING_BARRELS";
    public const string achievement_a_never_ending_queue = "YOUR_ACHIEVEMENT_ID_A_NEVER_ENDING_QUEUE";
    public const string achievement_one_million_dollars = "YOUR_ACHIEVEMENT_ID_ONE_MILLION_DOLLARS";
    public const string achievement_don_vito_send_his_regards = "YOUR_ACHIEVEMENT_ID_DON_VITO_SEND_HIS_REGARDS";
    public const string achievement_youve_been_snatched = "YOUR_ACHIEVEMENT_ID_YOUVE_BEEN_SNATCHED";
    public const string achievement_would_you_like_it_gift_wrapped = "YOUR_ACHIEVEMENT_ID_WOULD_YOU_LIKE_IT_GIFT_WRAPPED";
    public const string achievement_artist = "YOUR_ACHIEVEMENT_ID_ARTIST";
    public const string achievement_cool_cop = "YOUR_ACHIEVEMENT_ID_COOL_COP";
    public const string achievement_all_in_a_weeks_work = "YOUR_ACHIEVEMENT_ID_ALL_IN_A_WEEKS_WORK";
    public const string achievement_a_freighter_full_of_goods = "YOUR_ACHIEVEMENT_ID_A_FREIGHTER_FULL_OF_GOODS";
    public const string achievement_luxurious = "YOUR_ACHIEVEMENT_ID_LUXURIOUS";
    public const string achievement_which_one_of_these_is_the_most_expensive = "YOUR_ACHIEVEMENT_ID_WHICH_ONE_OF_THESE_IS_THE_MOST_EXPENSIVE";
    public const string achievement_seems_legit = "YOUR_ACHIEVEMENT_ID_SEEMS_LEGIT";
    /// <summary>
    /// No two of the 51 values repeat, so each value leads back to exactly one field. A newly added
    /// constant needs a value not already listed here.
    /// </summary>
    public const string achievement_storage_lover = "YOUR_ACHIEVEMENT_ID_STORAGE_LOVER";
}
