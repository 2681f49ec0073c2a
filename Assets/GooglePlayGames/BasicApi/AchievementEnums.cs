namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        /// <summary>
        /// ReadCacheOrNetwork is 0, which makes it the default DataSource.
        /// </summary>
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }

    public enum LeaderboardStart
    {
        /// <summary>
        /// Values start at 1, so zero is not a valid start.
        /// </summary>
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum SignInInteractivity
    {
        /// <summary>
        /// NoPrompt is 0 and so the default. CanPromptOnce is 2 even though it is listed last.
        /// </summary>
        NoPrompt = 0,
        CanPromptAlways = 1,
        CanPromptOnce = 2
    }

    public enum Gravity
    {
        /// <summary>
        /// These values are fixed and not sequential, so keep each one exactly as given.
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }

    public enum VideoCaptureMode
    {
        /// <summary>
        /// Minus one marks an unknown mode, and real modes start at 0.
        /// </summary>
        Unknown = -1,
        File = 0,
        Stream = 1,
    }

    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown is minus one, and real levels rise from SD at 0 to FullHD at 3.
        /// </summary>
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3,
    }

    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Unknown is minus one and no member is 0, so the default value of this type matches no
        /// named state.
        /// </summary>
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4
    }

    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Values start at 1, so zero is no time span.
        /// </summary>
        Daily = 1, Weekly = 2, AllTime = 3
    }

    public enum LeaderboardCollection
    {
        /// <summary>
        /// Public is 1 and Social is 2, so zero names neither.
        /// </summary>
        Public = 1, Social = 2
    }

    /**
     * <p>Human-readable string describing the status of the users ability to
     * see their friends. See {@link PlayGamesLocalUser#GetFriendsListVisibility()}
     * for details on the exact conditions required.
     *</p>
     *
     * <p>Parts of the application rely on access to the users' friends
     * information, which in turn requires that the player "opt in" to the
     * <a href="https://developers.google.com/games/services/checklist">social features</a>.
     * Applications can call based on this status value to determine to adjust their UX
     * based on the player's opt-in status, such as calling {@link PlayGamesLocalUser#SetFriendsListVisibility(bool)}
     * when set to {@link #ResolutionRequired}.
     *</p>
     */

    public enum FriendsListVisibilityStatus
    {
        /** Access to load the users friends is enabled, no action is required. */
        Visible = 1,

        /** Access to load the users friends is disabled, calling {@link PlayGamesLocalUser#SetFriendsListVisibility(bool)}
        *  is required to provide the current user with access to their friends. */
        ResolutionRequired = 2,

        /** Access is not possible as the current app revision is not licensed for the current user. */
        NotAuthorized = -5,

        /** Unable to retrieve the status from the backend. */
        NetworkError = -4,

        /** The friend information is unavailable at this time, for example while the application is being
         *  published.
         */
        Unavailable = 3,

        /** Returned if the current status of the users' game friends is unknown. */
        Unknown = 0
    }
}
