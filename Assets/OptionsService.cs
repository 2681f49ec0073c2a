/*
 * Persists player options in Unity PlayerPrefs, one key per property, reading and writing on every
 * access with no cached state. Each getter falls back to its default constant when the key is
 * absent, so a fresh install sees those defaults. Booleans are stored as the ints 1 and 0,
 * analytics consent has an extra unset state, and the volume setters snap values near the ends of
 * the 0 to 1 range.
 */
using UnityEngine;

public static class OptionsService
{
    private const float DEFAULT_MUSIC_VOLUME       = .5f;
    private const float DEFAULT_EFFECTS_VOLUME     = .7f;
    /// <summary>
    /// Public so other code can compare a LocalizationId or CurrencyId it has read against the
    /// value returned when nothing is stored.
    /// </summary>
    public const string DEFAULT_LOCALIZATION_ID    = "";
    public const int DEFAULT_CURRENCY_ID           = 0;
    /// <summary>
    /// Also serves as the unset marker: AnalyticsConsent reads a stored or defaulted -1 as null.
    /// </summary>
    private const int DEFAULT_ANALYTICS_CONSENT    = -1;
    /// <summary>
    /// Avatar, top UI and social login default to enabled; the two cross-promo dismissals default
    /// to not dismissed.
    /// </summary>
    private const int DEFAULT_MYHOME_SHOW_AVATAR   = 1;
    private const int DEFAULT_MYHOME_SHOW_TOP_UI   = 1;
    private const int DEFAULT_MOBILE_SOCIAL_LOGIN  = 1;
    private const int DEFAULT_CROSS_PROMO_DISMISS_ANNOUNCED   = 0;
    private const int DEFAULT_CROSS_PROMO_DISMISS_RELEASED    = 0;

    /// <summary>
    /// PlayerPrefs key names; renaming one leaves values saved under the old key unread, so that
    /// property falls back to its default.
    /// </summary>
    private const string EFFECTS_VOLUME             = "FX_VOLUME";
    private const string MUSIC_VOLUME               = "MUSIC_VOLUME";
    private const string LOCALIZATION_ID            = "LOCALIZATION_ID";
    private const string CURRENCY_ID                = "CURRENCY_ID";
    private const string ANALYTICS_CONSENT          = "ANALYTICS_CONSENT";
    private const string MYHOME_SHOW_AVATAR         = "MYHOME_SHOW_AVATAR";
    private const string MYHOME_SHOW_TOP_UI         = "MYHOME_SHOW_TOP_UI";
    private const string MOBILE_SOCIAL_LOGIN        = "MOBILE_SOCIAL_LOGIN";
    private const string CROSS_PROMO_DISMISS_ANNOUNCED   = "CROSS_PROMO_DISMISS_ANNOUNCED";
    private const string CROSS_PROMO_DISMISS_RELEASED    = "CROSS_PROMO_DISMISS_RELEASED";

    public static string LocalizationId
    {
        get { return PlayerPrefs.GetString(LOCALIZATION_ID, DEFAULT_LOCALIZATION_ID); }
        set { PlayerPrefs.SetString(LOCALIZATION_ID, value); }
    }

    public static int CurrencyId
    {
        get { return PlayerPrefs.GetInt(CURRENCY_ID, DEFAULT_CURRENCY_ID); }
        set { PlayerPrefs.SetInt(CURRENCY_ID, value); }
    }

    /// <summary>
    /// Tri-state: null while never set, true for a stored 1, and false for any other stored value.
    /// Setting null throws UnityException, so once an answer is stored it cannot be turned back to
    /// null through this setter.
    /// </summary>
    public static bool? AnalyticsConsent
    {
        get
        {
            int enabled = PlayerPrefs.GetInt(ANALYTICS_CONSENT, DEFAULT_ANALYTICS_CONSENT);
            if (enabled == DEFAULT_ANALYTICS_CONSENT)
                return null;
            return enabled == 1;
        }
        set
        {
            if (value == null)
                throw new UnityException("AnalyticsConsent cannot be set to null");
            PlayerPrefs.SetInt(ANALYTICS_CONSENT, value.Value ? 1 : 0);
        }
    }

    public static float EffectsVolume
    {
        get { return PlayerPrefs.GetFloat(EFFECTS_VOLUME, DEFAULT_EFFECTS_VOLUME); }
        // Snaps near-silent and near-full values: 0.005 is stored as 0, 0.995 as 1 and 0.5
        // unchanged. Anything below 0 or above 1 also ends up as 0 or 1.
        set { if (value <= .01f)
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, 0f);
            else if (value >= .99f)
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, 1f);
            else
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, value);
        }
    }

    public static float MusicVolume
    {
        get { return PlayerPrefs.GetFloat(MUSIC_VOLUME, DEFAULT_MUSIC_VOLUME); }
        // Uses the same snapping as EffectsVolume, with 0.01 and 0.99 as inclusive thresholds.
        set { if (value <= .01f)
                PlayerPrefs.SetFloat(MUSIC_VOLUME, 0f);
            else if (value >= .99f)
                PlayerPrefs.SetFloat(MUSIC_VOLUME, 1f);
            else 
                PlayerPrefs.SetFloat(MUSIC_VOLUME, value);
        }
    }

    public static bool MyHomeShowAvatar
    {
        // Only a stored 1 reads as true; any other int reads as false.
        get { return PlayerPrefs.GetInt(MYHOME_SHOW_AVATAR, DEFAULT_MYHOME_SHOW_AVATAR) == 1; }
        set { PlayerPrefs.SetInt (MYHOME_SHOW_AVATAR, value ? 1 : 0); }
    }

    public static bool MyHomeShowTopUI
    {
        get { return PlayerPrefs.GetInt(MYHOME_SHOW_TOP_UI, DEFAULT_MYHOME_SHOW_TOP_UI) == 1; }
        set { PlayerPrefs.SetInt (MYHOME_SHOW_TOP_UI, value ? 1 : 0); }
    }

    public static bool MobileLoginWithSocialPlatform
    {
        get { return PlayerPrefs.GetInt(MOBILE_SOCIAL_LOGIN, DEFAULT_MOBILE_SOCIAL_LOGIN) == 1; }
        set { PlayerPrefs.SetInt (MOBILE_SOCIAL_LOGIN, value ? 1 : 0); }
    }

    public static bool IsCrossPromoWindowDismissedForAnnounce
    {
        get { return PlayerPrefs.GetInt(CROSS_PROMO_DISMISS_ANNOUNCED, DEFAULT_CROSS_PROMO_DISMISS_ANNOUNCED) == 1; }
        set { PlayerPrefs.SetInt(CROSS_PROMO_DISMISS_ANNOUNCED, value ? 1 : 0); }
    }

    public static bool IsCrossPromoWindowDismissedForRelease
    {
        get { return PlayerPrefs.GetInt(CROSS_PROMO_DISMISS_RELEASED, DEFAULT_CROSS_PROMO_DISMISS_RELEASED) == 1; }
        set { PlayerPrefs.SetInt(CROSS_PROMO_DISMISS_RELEASED, value ? 1 : 0); }
    }
}
