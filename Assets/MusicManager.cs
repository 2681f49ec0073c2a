using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that plays one looping track at a time: the main menu's outside the main
/// game, the current shop district's inside it, and a special moment's (auction, encounter,
/// credits, end of game) until the caller says it has ended.
/// </summary>
public class MusicManager : MonoSingleton<MusicManager>
{
    [SerializeField]
    private AudioSource audioSource;

    private string currentTrack;
    private string trackBeforeCredits;

    protected override void Awake()
    {
        base.Awake();
        if (Instance == this)
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }

    protected override void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        base.OnDestroy();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == LevelManager.SceneNames.AC_MainGame.ToString())
        {
            PlayTrack(GetDistrictTrack(GameManager.Instance.Game.Shop.BaseShop.District));
        }
        else
        {
            PlayTrack("MainMenu");
        }
    }

    public void DistrictHasChanged(District district)
    {
        PlayTrack(GetDistrictTrack(district));
    }

    public void SpecialMomentHasEnded(District district)
    {
        PlayTrack(GetDistrictTrack(district));
    }

    public void AuctionHasStarted()
    {
        PlayTrack("Auction");
    }

    /// <summary>
    /// Each recurrent character has its own theme.
    /// </summary>
    public void EncounterHasStarted(EncounterCharacter encounterCharacter)
    {
        PlayTrack("Encounter_" + encounterCharacter);
    }

    /// <summary>
    /// The track that was playing comes back when the credits close.
    /// </summary>
    public void CreditsHaveStarted()
    {
        trackBeforeCredits = currentTrack;
        PlayTrack("Credits");
    }

    public void CreditsClosed()
    {
        PlayTrack(trackBeforeCredits);
    }

    public void GameWon()
    {
        PlayTrack("Win");
    }

    public void GameLost()
    {
        PlayTrack("Lose");
    }

    /// <summary>
    /// Music is pushed live, unlike sound effects, which read the volume when played.
    /// </summary>
    public void UpdateMusicVolume()
    {
        audioSource.volume = OptionsService.MusicVolume;
    }

    private static string GetDistrictTrack(District district)
    {
        return "District_" + district;
    }

    /// <summary>
    /// The track already playing is not restarted, so reloading a scene keeps the music going.
    /// </summary>
    private void PlayTrack(string trackName)
    {
        if (trackName == currentTrack)
        {
            return;
        }

        currentTrack = trackName;
        audioSource.clip = Resources.Load<AudioClip>("Music/" + trackName);
        audioSource.loop = true;
        audioSource.volume = OptionsService.MusicVolume;
        audioSource.Play();
    }
}
