using UnityEngine;

/// <summary>
/// Plays the background music and the short sounds by index. Sounds play only while the sound
/// setting is on, and the music only while the music setting is on.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController instance;
    [SerializeField]
    private AudioClip[] musics;
    [SerializeField]
    private AudioClip[] sounds;
    [SerializeField]
    private AudioSource audioMusic;
    [SerializeField]
    private AudioSource audioSound;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The clip is set even while music is off, so onMusic(true) can start it later.
    /// </summary>
    public void _playMusicBgr(int id)
    {
        audioMusic.clip = musics[id];
        audioMusic.loop = true;
        if (PlayerPrefsController.getOnMusic())
        {
            audioMusic.Play();
        }
    }
    public void onMusic(bool check)
    {
        if (check)
        {
            audioMusic.Play();
        }
        else
        {
            audioMusic.Stop();
        }
    }
    public void _playSound(int id)
    {
        if (PlayerPrefsController.getOnSound())
        {
            audioSound.PlayOneShot(sounds[id]);
        }
    }
    // Sound 3 is the harvest and sound 5 the tap on a building; no caller plays those by index.
    public void playSoundThuhoach()
    {
        _playSound(3);
    }
    public void playSoundMouseDown()
    {
        _playSound(5);
    }
}
