/*
 * Plays looping background music and one-shot effects through two AudioSources on one GameObject.
 * The Instance getter creates that object on first use and keeps it across scene loads. Every
 * public entry point is static. Clips are loaded by name from Resources under the Audio/ prefix,
 * and a failed load logs a warning and plays nothing. Update copies the GameConfig switches onto
 * both sources' mute flags each frame, so a settings change takes effect without restarting the
 * track.
 */
using UnityEngine;

/// <summary>
/// 背景音乐和音效。第一次播放时建一个常驻物体，上面一个AudioSource放背景音乐，一个放音效。
/// 音频从Resources/Audio/名称加载；开关读GameConfig.IsMusicOn/IsSoundOn（设置界面只改开关，这里每帧跟随）
/// </summary>
public class AudioManager : MonoBehaviour
{
    const string AudioPath = "Audio/";

    private static AudioManager instance;

    private AudioSource backgroundSource;
    private AudioSource effectSource;

    static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioManager>();
                instance.backgroundSource = go.AddComponent<AudioSource>();
                instance.backgroundSource.loop = true;
                instance.effectSource = go.AddComponent<AudioSource>();
                instance.effectSource.loop = false;
            }
            return instance;
        }
    }

    static AudioClip LoadClip(string name)
    {
        AudioClip clip = Resources.Load<AudioClip>(AudioPath + name);
        if (clip == null)
        {
            Debug.LogWarning("can not load audio " + name);
        }
        return clip;
    }

    /// <summary>
    /// 播放一次音效，音效关闭时不播放
    /// </summary>
    public static void PlayAudioEffectA(string name)
    {
        if (!GameConfig.IsSoundOn)
        {
            return;
        }
        AudioClip clip = LoadClip(name);
        if (clip != null)
        {
            Instance.effectSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// 循环播放背景音乐；已经在放同一首时不重新开始
    /// </summary>
    public static void PlayBackground(string name)
    {
        AudioSource source = Instance.backgroundSource;
        if (source.clip != null && source.clip.name == name && source.isPlaying)
        {
            return;
        }
        AudioClip clip = LoadClip(name);
        if (clip == null)
        {
            return;
        }
        source.clip = clip;
        // Mute is set here as well as in Update so that the first frame of a newly started track
        // already follows the music switch.
        source.mute = !GameConfig.IsMusicOn;
        source.Play();
    }

    public static void StopPlayAudioBackGround()
    {
        // Uses the field rather than Instance, so stopping before any music was ever played does
        // not create the manager object.
        if (instance != null)
        {
            instance.backgroundSource.Stop();
        }
    }

    void Update()
    {
        backgroundSource.mute = !GameConfig.IsMusicOn;
        effectSource.mute = !GameConfig.IsSoundOn;
    }
}
