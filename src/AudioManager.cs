/*
 * Plays clips chosen by AudioEnum, loading each one through ResourcesManager and caching it. Every
 * call first makes sure the hidden object with its looping music source and its sound source
 * exists. The main theme goes to the music source, and a repeat call while that clip plays does
 * nothing. Other sounds play as one-shots, either on the given object's AudioSource (added if it
 * has none) or on the shared sound source. Each source used is tracked, so it takes the current
 * volume when first used and follows later SetVolume calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效管理器
/// Clips come from Resources/Audio/<AudioEnum name>. The main theme loops on its own source; other
/// sounds play on a source of the given object, or of the manager's hidden object.
/// </summary>
public class AudioManager : SingletonBase<AudioManager>
{
    private GameObject m_Root;
    private AudioSource m_MusicSource;
    private AudioSource m_SoundSource;
    /// <summary>
    /// A cached null counts as missing, so a failed load is tried again on the next call.
    /// </summary>
    private Dictionary<AudioEnum, AudioClip> m_ClipDic = new Dictionary<AudioEnum, AudioClip>();
    // 所有用过的音源，设置音量时统一处理
    private List<AudioSource> m_Sources = new List<AudioSource>();
    /// <summary>
    /// One volume is shared by all tracked sources. A value of 0 or below also mutes them.
    /// </summary>
    private float m_Volume = 1f;

    public void PlayMusic(AudioEnum audioEnum, GameObject gameObject = null)
    {
        AudioClip clip = GetClip(audioEnum);
        if (clip == null)
            return;
        CheckRoot();
        // Only the main theme goes to the looping source; every other value is played as a
        // one-shot.
        if (audioEnum == AudioEnum.主界面配乐)
        {
            // 背景音乐已在播放时不重新开始
            if (m_MusicSource.clip == clip && m_MusicSource.isPlaying)
                return;
            m_MusicSource.clip = clip;
            m_MusicSource.Play();
            return;
        }
        AudioSource source = m_SoundSource;
        if (gameObject != null)
        {
            source = gameObject.GetComponent<AudioSource>();
            if (source == null)
                source = gameObject.AddComponent<AudioSource>();
        }
        Track(source);
        // 音效可叠加播放
        source.PlayOneShot(clip);
    }

    public void PlayMusic(int audioId, GameObject gameObject)
    {
        // The number is taken as the AudioEnum's numeric value.
        PlayMusic((AudioEnum)audioId, gameObject);
    }

    /// <summary>
    /// 设置音量，0为静音
    /// </summary>
    public void SetVolume(float volume)
    {
        m_Volume = volume;
        // 已销毁的音源移除
        m_Sources.RemoveAll(s => s == null);
        for (int i = 0; i < m_Sources.Count; i++)
        {
            // Reapplies the shared volume and mute flag to each surviving source.
            Apply(m_Sources[i]);
        }
    }

    /// <summary>
    /// The hidden object is made again when the scene was emptied.
    /// </summary>
    private void CheckRoot()
    {
        // A destroyed root compares equal to null, so a new root and two new sources are made. The
        // old entries in m_Sources become null, and the next SetVolume drops them.
        if (m_Root != null)
            return;
        m_Root = new GameObject("AudioManager");
        // HideAndDontSave keeps the object out of the hierarchy and the saved scene, and
        // DontDestroyOnLoad keeps it alive across scene loads.
        m_Root.hideFlags = HideFlags.HideAndDontSave;
        Object.DontDestroyOnLoad(m_Root);
        m_MusicSource = m_Root.AddComponent<AudioSource>();
        m_MusicSource.loop = true;
        m_SoundSource = m_Root.AddComponent<AudioSource>();
        Track(m_MusicSource);
        Track(m_SoundSource);
    }

    private void Track(AudioSource source)
    {
        // The check stops a source from being added twice. Turning playOnAwake off keeps an added
        // source silent until PlayMusic plays it.
        if (m_Sources.Contains(source))
            return;
        source.playOnAwake = false;
        Apply(source);
        m_Sources.Add(source);
    }

    private void Apply(AudioSource source)
    {
        source.volume = m_Volume;
        source.mute = m_Volume <= 0f;
    }

    private AudioClip GetClip(AudioEnum audioEnum)
    {
        AudioClip clip;
        if (!m_ClipDic.TryGetValue(audioEnum, out clip) || clip == null)
        {
            // The path is "Audio/" plus the enum member's name.
            clip = SingletonBase<ResourcesManager>.Instance.LoadAsset<AudioClip>("Audio/" + audioEnum.ToString());
            m_ClipDic[audioEnum] = clip;
        }
        return clip;
    }
}
