/*
 * Keeps the game music playing across scene loads: it persists through DontDestroyOnLoad, stops in
 * build scene 0 and starts in build scene 1 if it is not already playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameMusic : MonoBehaviour
{
    public Scene currentscene;
    AudioSource aud;

    void Start()
    {
        aud = GetComponent<AudioSource>();
        DontDestroyOnLoad(this.gameObject);
        currentscene = SceneManager.GetActiveScene();
    }

    void Update()
    {
        // Each frame the stored scene is refreshed, so the build-index checks below follow the
        // active scene after a load.
        if(currentscene != SceneManager.GetActiveScene())
        {
            currentscene = SceneManager.GetActiveScene();
        }

        if(currentscene.buildIndex == 0)
        {
            aud.Stop();
        }

        if(currentscene.buildIndex == 1)
        {
            if(!aud.isPlaying)
            {
                aud.Play();
            }
        }
    }
}
