/*
 * Uses two AudioSources on one object: a looping background track that Start plays, and a second
 * for one-shot effects loaded by name from Resources/Sound. The isStop flag gates both: effects
 * are skipped while it is set, and setting it beforehand keeps the music from starting.
 */
using UnityEngine;

/// <summary>Plays the game's sounds and its music, unless the music button has turned them off.</summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public bool isStop;
    AudioSource music;
    AudioSource sound;

    void Awake()
    {
        Instance = this;
        music = gameObject.AddComponent<AudioSource>();
        music.clip = Resources.Load<AudioClip>("Sound/BGM");
        music.loop = true;
        sound = gameObject.AddComponent<AudioSource>();
    }

    void Start()
    {
        if (!isStop) music.Play();
    }

    public void PlaySoundAudio(string name)
    {
        if (isStop) return;
        sound.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
    }

    public void PlayAddBallAudio() { PlaySoundAudio("AddBall"); }

    public void PlayStarAudio() { PlaySoundAudio("Star"); }

    public void StopSoundAudio()
    {
        isStop = true;
        music.Stop();
    }

    public void OpenSoundAudio()
    {
        isStop = false;
        music.Play();
    }
}
