/*
 * Keeps music and sound-effect volumes tied to two UI sliders and saved in PlayerPrefs under
 * "MusicVolume" and "EffVolume". Start restores each slider from its saved value, falling back to
 * the slider's current value, and in build index 1 also finds the gameMaster and the "Jump ahead"
 * audio source. Each frame both slider values are written back, and other scripts read
 * soundEffVolume when they play clips.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{

    public float musicVolume;
    public float soundEffVolume;

    public AudioSource music;
    public AudioSource coinsound;

    public Slider musicSlider;
    public Slider soundeffslider;

    gameMaster gm;

    public Scene currentscene;
    // Start is called before the first frame update
    void Start()
    {
        currentscene = SceneManager.GetActiveScene();

        musicSlider.value = PlayerPrefs.GetFloat("MusicVolume", musicSlider.value);
        musicVolume = musicSlider.value;

        soundeffslider.value = PlayerPrefs.GetFloat("EffVolume", soundeffslider.value);
        soundEffVolume = soundeffslider.value;
        if (currentscene.buildIndex == 1)
        {
            gm = FindObjectOfType<gameMaster>();

            music = GameObject.Find("Jump ahead").GetComponent<AudioSource>();
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (currentscene.buildIndex == 1)
        {
            PlayerPrefs.SetFloat("MusicVolume", musicSlider.value);

            // gm is only looked up in build index 1, which is why the death check sits inside this
            // branch.
            if (!gm.death)
            {
                musicVolume = musicSlider.value;
                music.volume = musicVolume;

            } else if (music.volume > 0)
            {
                // After death, any audible music drops to 0.1 instead of following the slider; a
                // volume of exactly 0 is left alone.
                music.volume = 0.1f;
            }
        } else
        {
            PlayerPrefs.SetFloat("MusicVolume", musicSlider.value);
            // The volume is applied before musicVolume is refreshed from the slider, so outside
            // build index 1 the source lags the slider by one frame.
            music.volume = musicVolume;
            musicVolume = musicSlider.value;
        }

        PlayerPrefs.SetFloat("EffVolume", soundeffslider.value);
        if (soundEffVolume != soundeffslider.value)
        {
            soundEffVolume = soundeffslider.value;

        }

    }
}
