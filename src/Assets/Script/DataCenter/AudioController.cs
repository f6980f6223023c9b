/*
 * Music and sound-effect tracking. Play sorts each name into music or effect. Delayed effects wait
 * in a list with their due time and start only when PlaySound runs or LastSound is read, so a due
 * sound takes effect at the next such call. CurrentMusic and Play both read the GameDataSave
 * switches.
 */
using UnityEngine;
using System.Collections.Generic;

//声音控制：背景音乐一次只放一首（循环），音效一次性播放；开关是GameDataSave.IsMusicOn / IsSFXOn。
//这里没有真正的声音，只记下正在放的音乐和最近放的音效
public class AudioController
{
    private static AudioController instance;
    public static AudioController GetInstance()
    {
        if (instance == null)
        {
            instance = new AudioController();
        }
        return instance;
    }

    private bool m_bHasMusic = false;
    private AudioName m_dMusic;                 //选中的背景音乐（音乐关闭时也记着，打开后接着放）
    private bool m_bHasSound = false;
    private AudioName m_dLastSound;             //最近开始播放的音效
    private List<KeyValuePair<AudioName, float>> m_lDelaySounds = new List<KeyValuePair<AudioName, float>>(); //延迟音效和开始的时间

    //正在听到的背景音乐，没有返回null
    public AudioName? CurrentMusic
    {
        // Both a selected track and GameDataSave.IsMusicOn are required; without either, this is
        // null.
        get { return (m_bHasMusic && GameDataSave.IsMusicOn) ? m_dMusic : (AudioName?)null; }
    }

    //最近开始播放的音效，没有返回null
    public AudioName? LastSound
    {
        // Reading this first starts any due delayed sounds, so the getter itself can change the
        // result.
        get { UpdateDelaySounds(); return m_bHasSound ? m_dLastSound : (AudioName?)null; }
    }

    private static bool IsMusic(AudioName name)
    {
        // Only these four names count as music; every other name is handled as an effect.
        return name == AudioName.music_main || name == AudioName.env
            || name == AudioName.game_draw_bgm || name == AudioName.game_draw;
    }

    //播放：背景音乐替换当前的音乐，音效在音效开关打开时播放
    public void PlaySound(AudioName name, float volume = 1f)
    {
        // Due delayed sounds start before this one, so if this name is an effect, it ends up as
        // LastSound.
        UpdateDelaySounds();
        Play(name);
    }

    private void Play(AudioName name)
    {
        if (IsMusic(name))
        {
            m_bHasMusic = true;
            m_dMusic = name;
        }
        else if (GameDataSave.IsSFXOn)
        {
            m_bHasSound = true;
            m_dLastSound = name;
        }
    }

    //从声音的startTime秒处开始播放
    public void PlaySoundStart(AudioName name, float startTime, float volume)
    {
        PlaySound(name, volume);
    }

    //delay秒（真实时间）后播放
    public void PlaySoundDelay(AudioName name, float delay)
    {
        // The due time uses real time since startup, so Time.timeScale does not affect it. Called
        // at 12.0 s with delay 0.5, the sound is due at 12.5.
        m_lDelaySounds.Add(new KeyValuePair<AudioName, float>(name, Time.realtimeSinceStartup + delay));
    }

    //到时间的延迟音效按加入的顺序开始播放
    private void UpdateDelaySounds()
    {
        // The index moves on only when nothing is removed, so a removal does not skip the next
        // entry.
        for (int i = 0; i < m_lDelaySounds.Count; )
        {
            if (m_lDelaySounds[i].Value <= Time.realtimeSinceStartup)
            {
                Play(m_lDelaySounds[i].Key);
                m_lDelaySounds.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }

    //停止这首背景音乐
    public void ClearMusic(AudioName name)
    {
        // Only the track currently selected is cleared; any other name is ignored.
        if (m_bHasMusic && m_dMusic == name)
        {
            m_bHasMusic = false;
        }
    }

    public void TurnOffMusic()
    {
        // The switches change only the saved flag; the selected music stays recorded.
        GameDataSave.IsMusicOn = false;
    }

    public void TurnOnMusic()
    {
        GameDataSave.IsMusicOn = true;
    }

    public void TurnOffEffect()
    {
        GameDataSave.IsSFXOn = false;
    }

    public void TurnOnEffect()
    {
        GameDataSave.IsSFXOn = true;
    }
}
