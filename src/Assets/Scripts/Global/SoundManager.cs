using UnityEngine;

//plays the game's sounds (audioSound) and music (audioMusic); one instance lives across the scenes.
//Clips left empty in the inspector are loaded from Resources "Sound/<name>".
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource audioSound;
    public AudioSource audioMusic;
    public AudioClip lost;
    public AudioClip blockDmg;
    public AudioClip win;
    public AudioClip newKill;
    public AudioClip coin;
    public bool soundOff;
    public bool musicOff;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        if (audioSound == null)
        {
            audioSound = gameObject.AddComponent<AudioSource>();
        }
        if (audioMusic == null)
        {
            audioMusic = gameObject.AddComponent<AudioSource>();
        }
        audioMusic.loop = true;
        if (lost == null) lost = GetClip("lost");
        if (blockDmg == null) blockDmg = GetClip("blockDmg");
        if (win == null) win = GetClip("win");
        if (newKill == null) newKill = GetClip("newKill");
        if (coin == null) coin = GetClip("coin");
        //the settings saved by UIUpgradeManager: 1 = off, 2 = on
        soundOff = PlayerPrefs.GetInt("sound", 2) == 1;
        musicOff = PlayerPrefs.GetInt("music", 2) == 1;
        audioSound.mute = soundOff;
        audioMusic.mute = musicOff;
    }

    AudioClip GetClip(string name)
    {
        return Resources.Load<AudioClip>("Sound/" + name);
    }

    public void PlayAudio(Sound sound)
    {
        PlaySound(GetClip(sound.ToString()));
    }

    public void PlaySound(AudioClip clip)
    {
        if (soundOff || clip == null)
        {
            return;
        }
        audioSound.clip = clip;
        audioSound.Play();
    }

    public void PlayBgSound(Sound sound)
    {
        PlayMusic(sound.ToString());
    }

    //map: "map1".."map5"
    public void PlayMusicGameplay(string map)
    {
        PlayMusic(string.IsNullOrEmpty(map) ? "map1" : map);
    }

    //map: "1".."5" (Manager.currentMap)
    public void PlayMusicGameplaySurvival(string map)
    {
        PlayMusic(string.IsNullOrEmpty(map) ? "map1" : (map.StartsWith("map") ? map : "map" + map));
    }

    //the music goes on when the same one is asked again (ChooseHero and Upgrade both ask for mainBg)
    void PlayMusic(string name)
    {
        if (musicOff)
        {
            return;
        }
        AudioClip clip = GetClip(name);
        if (audioMusic.clip == clip)
        {
            return;
        }
        audioMusic.clip = clip;
        audioMusic.Play();
    }
}
