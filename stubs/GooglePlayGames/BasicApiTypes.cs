// Stand-in for the Google Play Games plug-in's common types that the repo's BasicApi interfaces
// name but the repo doesn't hold.
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        LicenseCheckFailed = -1,
        InternalError = -2,
        NotAuthorized = -3,
        VersionUpdateRequired = -4,
        Timeout = -5,
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SelectUIStatus
    {
        SavedGameSelected = 1,
        UserClosedUI = 2,
        InternalError = -1,
        TimeoutError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    }

    /// <summary>
    /// The changes a commit makes to a saved game's metadata, built with its Builder; the game
    /// changes none, so this stand-in holds none.
    /// </summary>
    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// An endpoint found by a nearby-connections discovery; nothing here discovers any.
    /// </summary>
    public struct EndpointDetails
    {
        public string EndpointId;
        public string Name;
        public string ServiceId;
    }
}
