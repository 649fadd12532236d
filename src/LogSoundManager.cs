/*
 * Applies a volume slider value in one of three ways chosen by MixMode and stores it in
 * PlayerPrefs under Volume, so that Start can restore both the slider and the level in a later
 * session. OnChangeSlider handles each slider change and shows the value as a whole percentage.
 * Start repeats the same mapping without writing the stored value again.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

public class LogSoundManager : MonoBehaviour
{   
    public enum AudioMixMode
    {
        LinearAudioSourceVolume,
        LinearMixerVolume,
        LogrithmicMixerVolume
    }

    [SerializeField]
    private AudioMixer Mixer;

    [SerializeField]
    private AudioSource AudioSource;

    [SerializeField]
    private TextMeshProUGUI ValueText;

    [SerializeField]
    private AudioMixMode MixMode;

    [SerializeField]
    private Slider VolumeSlider;

    public void OnChangeSlider(float Value)
    {
        // The cast truncates, so a value of 0.999 shows as 99.
        int vol = (int)(Value * 100);
        ValueText.SetText(vol.ToString());

        switch (MixMode)
        {
            case AudioMixMode.LinearAudioSourceVolume:
                AudioSource.volume = Value;
                break;

            case AudioMixMode.LinearMixerVolume:
                // Maps 0..1 linearly onto the exposed Volume parameter: 0 gives -80, 0.5 gives -30
                // and 1 gives 20.
                Mixer.SetFloat("Volume", -80f + (Value * 100));
                break;

            case AudioMixMode.LogrithmicMixerVolume:
                // Twenty times log10 turns a linear gain into decibels: 0.5 gives about -6.02 and
                // 1 gives 0.
                Mixer.SetFloat("Volume", (Mathf.Log10(Value) * 20));
                break;
        }
        PlayerPrefs.SetFloat("Volume", Value);
        PlayerPrefs.Save();

    }

    void Start(){
        if(PlayerPrefs.HasKey("Volume")){
            float loadVolume = PlayerPrefs.GetFloat("Volume");
            VolumeSlider.value = loadVolume;

            // The same three mappings as in OnChangeSlider, so any change to one switch must be
            // mirrored in the other.
            switch(MixMode){
                case AudioMixMode.LinearAudioSourceVolume:
                AudioSource.volume = loadVolume;
                break;

                case AudioMixMode.LinearMixerVolume:
                Mixer.SetFloat("Volume", -80f + (loadVolume * 100));
                break;

                case AudioMixMode.LogrithmicMixerVolume:
                Mixer.SetFloat("Volume", (Mathf.Log10(loadVolume) * 20));
                break;
            }
        }
    }
}
