/*
 * Keeps one persistent audio component that plays background music through a single assigned
 * AudioSource and plays sound effects on temporary child objects. Start calls Init, which reads
 * the saved music and sound on/off flags from PlayerPrefs, and SetMusicVoice writes them back.
 * Music is silenced by setting the source's pitch to 0 instead of stopping it. Each effect gets a
 * child GameObject named "Sound_" plus the clip name, and that name is how HasDuplicateSound and
 * StopSound find it again. Clips are loaded through ResourceManager.Instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource mBgmAudioSource;

    /// <summary>
    /// Backing field for mBgmEnable; the property setter also pushes the value to the music
    /// source's pitch, so mBgmAudioSource must be assigned before anything sets it.
    /// </summary>
    private bool _BGMEnable = true;

    public bool mBgmEnable
    {
        get { return _BGMEnable; }
        set
        {
            _BGMEnable = value;

            // Pitch 0 holds the music silent without stopping it, and true restores normal pitch
            // 1.
            mBgmAudioSource.pitch = value ? 1 : 0;
        }
    }

    public bool mSoundEnable = true;
    private static string SAVE_KEY_GAME_BGM = "SAVE_KEY_GAME_BGM";
    private static string SAVE_KEY_GAME_SOUND = "SAVE_KEY_GAME_SOUND";
    /// <summary>
    /// Set in Awake, so it is only valid after this component has woken, and a later-created
    /// AudioManager replaces it.
    /// </summary>
    public static AudioManager Instance = null;

    private void Awake()
    {
        Instance = this;

        // Keeps the manager and any live effect children across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        Init();
    }

    public bool Init()
    {
        // Flags are stored as the strings "True"/"False" and default to "True", so both are on
        // when nothing is saved; bool.Parse throws on any other stored text. This goes through the
        // setter, so the music pitch is updated too.
        mBgmEnable = bool.Parse(PlayerPrefs.GetString(SAVE_KEY_GAME_BGM, "True"));
        mSoundEnable = bool.Parse(PlayerPrefs.GetString(SAVE_KEY_GAME_SOUND, "True"));
        return true;
    }

    public void Deinit()
    {
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    public void PlayBgMusic(string audioPath, bool loop = true, float volume = 0.5f)
    {
        if (string.IsNullOrEmpty(audioPath))
        {
            return;
        }

        // Music is stopped before loading, so a missing clip leaves no music playing.
        StopBgMusic();
        AudioClip audioClip = ResourceManager.Instance.LoadResource<AudioClip>(audioPath);
        if (audioClip == null)
        {
            Debug.LogWarning("Clip not found:" + audioPath);
            return;
        }

        mBgmAudioSource.clip = audioClip;
        mBgmAudioSource.volume = volume;
        // When music is disabled the clip still starts, at pitch 0; when enabled, the pitch left
        // by the setter is kept.
        if (!mBgmEnable)
            mBgmAudioSource.pitch = 0;
        mBgmAudioSource.loop = loop;
        mBgmAudioSource.Play();
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopBgMusic()
    {
        mBgmAudioSource.Stop();
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void PauseMusic()
    {
        mBgmAudioSource.Pause();
    }

    /// <summary>
    /// 恢复播放
    /// </summary>
    public void ResumePause()
    {
        mBgmAudioSource.UnPause();
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    public void PlaySound(AudioClip audioClip)
    {
        if (!mSoundEnable)
            return;

        // The child sits at the manager's position and carries the "Sound_" name used by
        // HasDuplicateSound and StopSound.
        GameObject newSound = new GameObject("Sound_" + audioClip.name) { transform = { position = this.transform.position } };
        newSound.transform.SetParent(this.transform);
        var audioSource = newSound.AddComponent<AudioSource>();
        audioSource.clip = audioClip;
        audioSource.Play();
        // Removed once the clip's length in seconds has passed.
        GameObject.Destroy(newSound, audioClip.length);
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    public void PlaySound(string audioPath, bool isDuplicate = true, float volume = 1f)
    {
        if (!mSoundEnable)
            return;

        if (string.IsNullOrEmpty(audioPath))
        {
            return;
        }

        // Unity's overloaded bool check on gameObject is false once the object has been destroyed.
        if (!this.gameObject)
            return;

        AudioClip audioClip = ResourceManager.Instance.LoadResource<AudioClip>(audioPath);
        if (null == audioClip)
        {
            Debug.LogWarning("Clip not found:" + audioPath);
            return;
        }

        var soundName = "Sound_" + audioClip.name;

        //允许重名就直接播放
        if (HasDuplicateSound(soundName) && !isDuplicate)
            return;
        GameObject newSound = new GameObject(soundName) { transform = { position = this.transform.position } };
        newSound.transform.SetParent(this.transform);
        var audioSource = newSound.AddComponent<AudioSource>();
        audioSource.clip = audioClip;
        audioSource.volume = volume;
        audioSource.Play();
        GameObject.Destroy(newSound, audioClip.length);
    }

    /// <summary>
    /// 停止播放音效
    /// </summary>
    public void StopSound(string audioPath)
    {
        if (string.IsNullOrEmpty(audioPath))
        {
            return;
        }

        AudioClip audioClip = ResourceManager.Instance.LoadResource<AudioClip>(audioPath);
        if (audioClip == null)
        {
            return;
        }

        // Transform.Find returns only one matching direct child, so other copies of the same sound
        // keep playing.
        var newSound = this.transform.Find("Sound_" + audioClip.name);
        if (newSound == null)
        {
            return;
        }

        newSound.GetComponent<AudioSource>().Stop();
        // The stopped child is still only destroyed after another full clip length.
        GameObject.Destroy(newSound.gameObject, audioClip.length);
    }

    /// <summary>
    /// 播放按钮声音效果
    /// </summary>
    public void PlayDefaultClickSound()
    {
        PlaySound("Sound/defaultButton");
    }

    /// <summary>
    /// 停止所有的音效
    /// </summary>
    public void StopAllSound()
    {
    }

    public bool HasDuplicateSound(string soundName)
    {
        // Checks only direct children, by exact name.
        foreach (Transform child in transform)
        {
            if (child.gameObject.name == soundName)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 关闭或者打开音乐
    /// </summary>
    public void SetMusicVoice()
    {
        // Persists the current flags in the same "True"/"False" form that Init parses.
        PlayerPrefs.SetString(SAVE_KEY_GAME_BGM, mBgmEnable ? "True" : "False");
        PlayerPrefs.SetString(SAVE_KEY_GAME_SOUND, mSoundEnable ? "True" : "False");
    }
}
