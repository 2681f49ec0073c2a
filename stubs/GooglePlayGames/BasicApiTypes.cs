// Stand-in for the Google Play Games plug-in's common types that the repo's BasicApi interfaces
// name but the repo doesn't hold.
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SelectUIStatus
    {
        UserClosedUI,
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
    }
}

// Named by the repo's BasicApi files' usings; nothing here is taken from it.
namespace GooglePlayGames.OurUtils
{
}
