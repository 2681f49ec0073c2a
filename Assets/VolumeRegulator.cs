/*
 * Steps one volume setting, effects or music, with buttons and writes the slider value into
 * OptionsService after each press. Initialize only sets the type and the starting value and does
 * not write the option.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeRegulator : MonoBehaviour
{
    [SerializeField] Slider volumeSlider;
    private const float VOLUME_INCREMENT = 0.05f;

    private VolumeType volumeType;

    public void Initialize(VolumeType volumeType, float volumeStartingValue)
    {
        this.volumeType = volumeType;

        this.volumeSlider.value = volumeStartingValue;
    }

    public void ChangeVolumeButton(bool increase)
    {
        // Moves by 0.05 only while the value is below 1 or above 0; for example, 0.5 raised once
        // becomes 0.55. At a limit the value stays put, but it is still written and the click
        // sound still plays.
        if (increase && this.volumeSlider.value < 1)
        {
            this.volumeSlider.value += VOLUME_INCREMENT;
        }
        else if (!increase && this.volumeSlider.value > 0)
        {
            this.volumeSlider.value -= VOLUME_INCREMENT;
        }

        switch (volumeType)
        {
            case VolumeType.FX:
                OptionsService.EffectsVolume = volumeSlider.value;
                break;
            case VolumeType.MUSIC:
                OptionsService.MusicVolume = volumeSlider.value;
                // Only the music case also calls MusicManager.UpdateMusicVolume after storing the
                // value.
                MusicManager.Instance.UpdateMusicVolume();
                break;
            default:
                Debug.LogError($"VolumeType {volumeType} non gestito");
                break;
        }
        SoundManager.Instance.PlayChoiceButtonSound();
    }


}
