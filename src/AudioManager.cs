/*
 * Plays music and sound effects through pooled AudioSource components added to the registered
 * instance's GameObject, reusing the first idle source or growing the pool. On/off preferences for
 * music, sound and the master switch persist in PlayerPrefs. Switching music or sound rewrites the
 * volume of every pooled source of that kind, while the master switch drives AudioListener.volume.
 * Awake must run before any play call, since every play path reads Instance; it also restores the
 * master volume and starts clip 0 as looping music.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    public AudioClip[] AudioCp;
    /// <summary>
    /// Static pools shared by all play calls. A source is reused only while it is not playing, so
    /// each pool grows to the largest number of clips that overlapped at once.
    /// </summary>
    static List<AudioSource> List_SoundAS = new List<AudioSource>();
    static List<AudioSource> List_MusicAS = new List<AudioSource>();

    void Awake()
    {
        Instance = this;
        //重新加载场景后，去掉随旧场景销毁的音源
        List_SoundAS.RemoveAll(_as => _as == null);
        List_MusicAS.RemoveAll(_as => _as == null);

        if (Switch)
            AudioListener.volume = 1;
        else
            AudioListener.volume = 0;

        PlayMusic(0);
    }

    public static bool MusicSwitch
    {
        get { return (PlayerPrefs.GetInt("MusicSwitch", 1) == 1); }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("MusicSwitch", 1);
            else
                PlayerPrefs.SetInt("MusicSwitch", 0);
            foreach (AudioSource _as in List_MusicAS)
            {
                // The stored flag, 1 or 0, is used directly as the volume.
                _as.volume = PlayerPrefs.GetInt("MusicSwitch");
            }
        }
    }

    public static bool SoundSwitch
    {
        get { return (PlayerPrefs.GetInt("SoundSwitch", 1) == 1); }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("SoundSwitch", 1);
            else
                PlayerPrefs.SetInt("SoundSwitch", 0);
            foreach (AudioSource _as in List_SoundAS)
            {
                // As with music, the flag value becomes the volume, so a clip started at 0.5
                // through the AudioClip overload comes back at 1 when sound is switched on again.
                _as.volume = PlayerPrefs.GetInt("SoundSwitch");
            }
        }
    }

    //总开关
    public static bool Switch
    {
        get { return (PlayerPrefs.GetInt("AudioSwitch", 1) == 1); }
        set
        {
            if (value == true)
            {
                AudioListener.volume = 1;
            }
            else
            {
                AudioListener.volume = 0;
            }
            // AudioListener.volume was just set to exactly 1 or 0, so the cast stores 1 for on and
            // 0 for off, the encoding the getter reads.
            PlayerPrefs.SetInt("AudioSwitch", (int)AudioListener.volume);

        }
    }

    //判断是否有音源在播放
    public static bool IsPlaying
    {
        get
        {
            foreach (AudioSource _as in List_SoundAS)
            {
                // Only sound-effect sources are checked; playing music does not make this true.
                if (_as.isPlaying) return true;
            }
            return false;
        }
    }

    //播放背景音乐
    public static void PlayMusic(int id)
    {
        foreach (AudioSource _as in List_MusicAS)
        {
            if (!_as.isPlaying)
            {
                // id indexes AudioCp directly, so it must lie within the clip array.
                _as.clip = Instance.AudioCp[id];
                _as.volume = MusicVolume(id);
                _as.loop = true;
                _as.Play();
                return;
            }
        }

        // No idle source was found, so a new AudioSource is added to the manager's GameObject and,
        // as the last list entry, is configured by the following lines.
        List_MusicAS.Add(Instance.gameObject.AddComponent<AudioSource>());
        List_MusicAS[List_MusicAS.Count - 1].playOnAwake = false;
        List_MusicAS[List_MusicAS.Count - 1].clip = Instance.AudioCp[id];
        List_MusicAS[List_MusicAS.Count - 1].volume = MusicVolume(id);
        List_MusicAS[List_MusicAS.Count - 1].loop = true;
        List_MusicAS[List_MusicAS.Count - 1].Play();


    }

    //一般音源
    public static void PlaySound(int id, bool loop = false)
    {
        foreach (AudioSource _as in List_SoundAS)
        {
            if (!_as.isPlaying)
            {
                _as.clip = Instance.AudioCp[id];
                _as.volume = SoundVolume(id);
                _as.loop = loop;
                _as.Play();
                return;
            }
        }

        List_SoundAS.Add(Instance.gameObject.AddComponent<AudioSource>());
        List_SoundAS[List_SoundAS.Count - 1].playOnAwake = false;
        List_SoundAS[List_SoundAS.Count - 1].clip = Instance.AudioCp[id];
        List_SoundAS[List_SoundAS.Count - 1].volume = SoundVolume(id);
        List_SoundAS[List_SoundAS.Count - 1].loop = loop;
        List_SoundAS[List_SoundAS.Count - 1].Play();
    }

    //自定义添加音源
    public static void PlaySound(AudioClip _ac, float _volume = 1, bool _loop = false)
    {
        foreach (AudioSource _as in List_SoundAS)
        {
            if (!_as.isPlaying)
            {
                _as.clip = _ac;
                // A custom clip keeps its given volume only while sound is on; otherwise it plays
                // silently.
                _as.volume = SoundSwitch ? _volume : 0;
                _as.loop = _loop;
                _as.Play();
                return;
            }
        }

        List_SoundAS.Add(Instance.gameObject.AddComponent<AudioSource>());
        List_SoundAS[List_SoundAS.Count - 1].playOnAwake = false;
        List_SoundAS[List_SoundAS.Count - 1].clip = _ac;
        List_SoundAS[List_SoundAS.Count - 1].volume = SoundSwitch ? _volume : 0;
        List_SoundAS[List_SoundAS.Count - 1].loop = _loop;
        List_SoundAS[List_SoundAS.Count - 1].Play();
    }

    public static void Stop(int id)
    {
        foreach (AudioSource _as in List_SoundAS)
        {
            // Matches by clip reference, so every sound source playing that clip stops, looping
            // ones included; music sources are not searched.
            if (_as.isPlaying && _as.clip == Instance.AudioCp[id])
            {
                _as.Stop();
            }
        }
    }

    static float MusicVolume(int id)
    {
        // Full volume when the music switch is on, silence otherwise.
        if (!MusicSwitch) return 0;

        return 1;
    }

    static float SoundVolume(int id)
    {
        if (!SoundSwitch) return 0;

        return 1;
    }
}
