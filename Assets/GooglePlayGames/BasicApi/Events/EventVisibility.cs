namespace GooglePlayGames.BasicApi.Events
{
    /// <summary> Denotes the visibility of an event, e.g. whether the client can see it and whether
    /// the client should fire local notifications when the event is updated.</summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Hidden is 1 and Revealed follows at 2, so zero names neither.
        /// </summary>
        Hidden = 1, Revealed
    }
}
