/*
 * Owns one looping music source and one source for one-shot effects. It adds an extra AudioSource
 * for each breakable effect and keeps it in a dictionary under the id and name joined as a string.
 * Clips load from Resources under Sound/, and a missing clip only logs a warning. Turning effects
 * off stops every breakable effect but leaves one-shots alone. With no SystemManager, both
 * switches count as on.
 */
using System.Collections.Generic;
using UnityEngine;

// 音乐与音效: 按系统设置开关, 音效可按实体中断
public class Audio : MonoBehaviour
{
    public static Audio msInst = null;

    private AudioSource mMusic;
    private AudioSource mEffect;
    /// <summary>
    /// Name of the last requested track, kept even while music is off so that it can resume when
    /// music is switched back on.
    /// </summary>
    private string msMusic = string.Empty;
    private Dictionary<string, AudioSource> mBreakEffects = new Dictionary<string, AudioSource>();

    void Awake()
    {
        msInst = this;
        mMusic = gameObject.AddComponent<AudioSource>();
        mMusic.loop = true;
        mEffect = gameObject.AddComponent<AudioSource>();
    }

    void Start()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_SETTING_CHANGE, SettingChangeRes, this);
    }

    private bool IsMusicOn()
    {
        return SystemManager.msInst == null || SystemManager.msInst.IsMusicOn();
    }

    private bool IsEffectOn()
    {
        return SystemManager.msInst == null || SystemManager.msInst.IsEffectOn();
    }

    private AudioClip LoadClip(string name)
    {
        AudioClip clip = Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;
        if (clip == null)
        {
            Debug.LogWarning("Audio not found: " + name);
        }
        return clip;
    }

    void SettingChangeRes(object param)
    {
        if (!IsMusicOn())
        {
            mMusic.Stop();
        }
        else if (!mMusic.isPlaying && msMusic.Length > 0)
        {
            string name = msMusic;
            msMusic = string.Empty;
            PlayAudioMusic(name);
        }
        if (!IsEffectOn())
        {
            StopAudioLoopEffect();
        }
    }

    public void PlayAudioMusic(string name)
    {
        // Asking again for the track that is already playing keeps it going instead of restarting
        // it.
        if (name == msMusic && mMusic.isPlaying)
        {
            return;
        }
        msMusic = name;
        mMusic.Stop();
        if (IsMusicOn())
        {
            mMusic.clip = LoadClip(name);
            mMusic.Play();
        }
    }

    public void PlayAudioEffect(string name)
    {
        if (IsEffectOn() && !string.IsNullOrEmpty(name))
        {
            AudioClip clip = LoadClip(name);
            if (clip != null)
            {
                mEffect.PlayOneShot(clip);
            }
        }
    }

    // 可中断音效: 以实体 id 与名字标识, 循环音效持续 time 秒
    public void PlayAudioEffectWithBreak(uint id, string name, float time, bool loop)
    {
        if (!IsEffectOn())
        {
            return;
        }
        BreakAudioEffect(id, name);
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = LoadClip(name);
        source.loop = loop;
        source.Play();
        // The key is the id's digits followed by the name, so id 12 with name hit gives the key
        // 12hit.
        string key = id + name;
        mBreakEffects[key] = source;
        if (loop)
        {
            // The timer stops the source only if that same source is still stored under the key.
            // An effect replayed under the key before time runs out is therefore not cut short by
            // the older timer.
            Timer.msInst.CallBack(delegate
            {
                AudioSource cur;
                if (mBreakEffects.TryGetValue(key, out cur) && cur == source)
                {
                    BreakAudioEffect(key);
                }
            }, time, UTMode.Comm);
        }
    }

    public void BreakAudioEffect(uint id, string name)
    {
        BreakAudioEffect(id + name);
    }

    private void BreakAudioEffect(string key)
    {
        AudioSource source;
        if (mBreakEffects.TryGetValue(key, out source))
        {
            mBreakEffects.Remove(key);
            source.Stop();
            Destroy(source);
        }
    }

    public void StopAudioLoopEffect()
    {
        // The keys are copied first because BreakAudioEffect removes entries from the dictionary
        // during the loop.
        foreach (string key in new List<string>(mBreakEffects.Keys))
        {
            BreakAudioEffect(key);
        }
    }
}
