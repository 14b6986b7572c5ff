/*
 * Keeps one set of three audio sources alive across scene loads and exposes play and stop calls
 * for the background track, the play-area track and a button effect. Start picks the first state
 * from the saved "Sound" preference.
 */
using UnityEngine;

public class BGSound : MonoBehaviour
{

    public AudioSource BackGroundSound;
    public AudioSource BTSound;
    public AudioSource Playarea;


    public static BGSound Instance { get; private set; }

    void Awake()
    {
        // A second copy destroys its own object and returns before it can take Instance, so the
        // first copy survives every scene load.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }


    void Start()
    {
        // A saved value of 0, which is also what GetInt returns when the key is unset, means sound
        // on, so the background track plays.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            bgPlay();
            playAreaStop();
        }
        else
        {
            bgStop();
            playAreaStop();
        }
    }
    
    public void bgPlay()
    {
        if (!BackGroundSound.isPlaying)
            BackGroundSound.Play();
    }

    public void bgStop()
    {
            BackGroundSound.Stop();
    }

    public void playAreaPlay()
    {
        if (!Playarea.isPlaying)
            Playarea.Play();
    }

    public void playAreaStop()
    {
        Playarea.Stop();
    }

    public void BTEffect()
    {
        BTSound.Play();
    }
}
