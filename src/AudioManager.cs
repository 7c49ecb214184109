/*
 * Plays background music and sound effects by loading clips by name from Resources under two fixed
 * audio folders. Two AudioSources that Awake adds to this object carry the sound: one loops for
 * music and the other plays one-shot effects. The on and off switches for sound and music are read
 * from PlayerPrefs in Awake and written back whenever they change. Music is tracked by the last
 * requested name, so PlayBGM ignores a repeat of the current track until StopBGM or Stop clears
 * that name. Effects can be throttled per name: Play records the clip length and Update counts it
 * down, blocking repeats until it runs out.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using VelbeTec;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    //资源路径
    private const           string          PATH_SE  = "audio/se/";
    private const           string          PATH_BGM = "audio/bgm/";
    /// <summary>
    /// Both sources are created in Awake, so they are null for any call made before Awake runs.
    /// </summary>
    public                  AudioSource     curAudioSE, curAudioBGM;
    private                 AudioClip       audioClip;
    /// <summary>
    /// Holds the music volume that PlayBGM and PauseBGM save and that RemuseBGM restores.
    /// </summary>
    private                 float           _pauseCacheMusicVolume;
    private                 string          curMusicName = "";
    private                 float           volumeSE     = 1;
    private                 float           volumeBGM    = 1;
    public                  bool            canPlaySound = true;
    public                  bool            canPlayMusic = true;
    /// <summary>
    /// Maps an effect file name to the seconds left before onlyOnceStay lets it play again; Update
    /// counts these down and removes them.
    /// </summary>
    private Dictionary<string, float> _cacheTags   = new Dictionary<string, float>();

    private void Awake()
    {
        volumeBGM = PlayerPrefs.GetFloat("_audio_bgm_volume", 1f);
        volumeSE = PlayerPrefs.GetFloat("_audio_se_volume", 1f);
        // Each switch is stored as 1 or 0, and a missing key defaults to 1, so both switches start
        // on.
        canPlaySound = PlayerPrefs.GetInt("_can_play_sound", 1) == 1;
        canPlayMusic = PlayerPrefs.GetInt("_can_play_music", 1) == 1;

        volumeBGM = 1;
        volumeSE = 1;

        //初始化并添加 AudioSource 组件
        curAudioSE = gameObject.AddComponent<AudioSource>();
        curAudioSE.loop = false;
        curAudioBGM = gameObject.AddComponent<AudioSource>();
        curAudioBGM.loop = true;
    }

    public void SetSoundOpen(bool open)
    {
        canPlaySound = open;
        PlayerPrefs.SetInt("_can_play_sound", open ? 1 : 0);
    }

    public void SetMusicOpen(bool open, bool canResume = true)
    {
        canPlayMusic = open;
        PlayerPrefs.SetInt("_can_play_music", open ? 1 : 0);
        // Muting changes only when a clip is assigned; otherwise only the flag changes, and
        // PlayBGM applies it to the next track.
        if (open && curAudioBGM.clip != null)
        {
            curAudioBGM.mute = false;
        }
        else if (open == false && curAudioBGM.clip != null)
        {
            curAudioBGM.mute = true;
        }
    }

    /// <summary>
    /// 播放BGM背景音乐
    /// </summary>
    /// <param name="fileName">音乐文件名</param>
    /// <param name="volume">0~1</param>
    /// <param name="fade">是否淡入</param>
    /// <param name="fadeTime"></param>
    public void PlayBGM(string fileName, float volume = 1.0f, bool fade = false, float fadeTime = 0.5f)
    {
        // A repeat request for the named track is ignored even while it is paused or muted; it
        // starts again only after StopBGM or Stop clears the name.
        if (!fileName.Equals(curMusicName))
        {
            curMusicName = fileName;
            audioClip = Resources.Load(PATH_BGM + fileName) as AudioClip;

            curAudioBGM.clip = audioClip;
            curAudioBGM.volume = volume * volumeBGM;
            curAudioBGM.Play();
            // The cache is saved before the fade sets the volume to 0, so it holds the target:
            // volume 0.5 with volumeBGM 1 caches 0.5.
            _pauseCacheMusicVolume = curAudioBGM.volume;
            if (fade)
            {
                curAudioBGM.volume = 0;
                curAudioBGM.DOFade(volume * volumeBGM, fadeTime);
            }
            // While music is off the track still starts, only muted, so turning music on later
            // through SetMusicOpen unmutes it mid-track.
            if (!canPlayMusic)
                curAudioBGM.mute = true;
        }
    }

    /// <summary>
    /// 停止BGM背景音乐
    /// </summary>
    public void StopBGM(bool fade = false, float fadeTime = 0.5f)
    {
        // With fade, the name is cleared only when the tween completes, so a PlayBGM for the same
        // track during the fade is ignored.
        if (fade)
            curAudioBGM.DOFade(0, fadeTime).OnComplete(() =>
            {
                curAudioBGM.Stop();
                curMusicName = "";
            });
        else
        {
            curAudioBGM.Stop();
            curMusicName = "";
        }
    }

    /// <summary>
    /// 延迟播放音效（静态）
    /// </summary>
    /// <param name="delayTime"></param>
    /// <param name="fileName"></param>
    /// <param name="position"></param>
    public void DelayPlayAtPoint(float delayTime, string fileName, Vector3 position)
    {
        // The switch is checked here when the effect is scheduled and again in PlayAtPoint when
        // the delay ends, so turning sound off in between still silences it.
        if (this.canPlaySound == false) return;
        StartCoroutine(_DelayPlayAtPoint(fileName, position, delayTime));
    }

    private System.Collections.IEnumerator _DelayPlayAtPoint(string fileName, Vector3 position, float delayTime = 0.1f)
    {
        yield return new WaitForSeconds(delayTime);
        PlayAtPoint(fileName, position);
    }

    /// <summary>
    /// 在某个位置播放音效（静态）
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="position"></param>
    public void PlayAtPoint(string fileName, Vector3 position)
    {
        if (this.canPlaySound == false || this.volumeSE <= 0) return;

        audioClip = Resources.Load(PATH_SE + fileName) as AudioClip;
        // PlayClipAtPoint plays through a temporary AudioSource placed at the position, not
        // through curAudioSE, and takes no volume from this method.
        AudioSource.PlayClipAtPoint(audioClip, position);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="fileName">音效文件名</param>
    /// <param name="volume">0~1</param>
    /// <param name="onlyOnceStay">指定时间内只播放一次</param>
    public void Play(string fileName, float volume = 1.0f, bool onlyOnceStay = false)
    {
        if (this.canPlaySound == false || this.volumeSE <= 0) return;

        // The clip loads before the throttle check, so a blocked repeat still performs the
        // Resources.Load.
        audioClip = Resources.Load(PATH_SE + fileName) as AudioClip;

        //音效类型管理
        if (onlyOnceStay)
        {
            if (_cacheTags.ContainsKey(fileName))
            {
                return;
            }
            else
            {
                // The clip length in seconds becomes the lockout, so a 1.2 s clip blocks the same
                // name for about 1.2 s of frame time.
                _cacheTags.Add(fileName, audioClip.length);
            }
        }

        // PlayOneShot lets effects overlap on the shared source instead of replacing one another.
        curAudioSE.PlayOneShot(audioClip, volume);
    }

    /// <summary>
    /// 延迟播放音效
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="volume"></param>
    public void DelayPlay(float delayTime, string fileName, float volume = 1f)
    {
        if (this.canPlaySound == false) return;
        StartCoroutine(_DelayPlay(fileName, volume, delayTime));
    }

    private System.Collections.IEnumerator _DelayPlay(string fileName, float volume = 1.0f, float delayTime = 0.1f)
    {
        yield return new WaitForSeconds(delayTime);
        // Delayed effects always pass onlyOnceStay as false, so they bypass the throttle.
        Play(fileName, volume);
    }

    [ContextMenu("暂停BGM")]
    public void PauseBGM()
    {
        volumeBGM = 1;
        _pauseCacheMusicVolume = curAudioBGM.volume;
        // Pausing only mutes the source and it keeps playing, so resuming continues from wherever
        // the track has reached.
        curAudioBGM.mute = true;
    }

    [ContextMenu("恢复BGM")]
    public void RemuseBGM()
    {
        volumeBGM = 1;
        // While music is switched off, resuming leaves the source muted.
        if (canPlayMusic == false)
        {
            curAudioBGM.mute = true;
            return;
        }

        curAudioBGM.mute = false;
        curAudioBGM.volume = _pauseCacheMusicVolume;
    }

    public bool IsPlayingSE()
    {
        return curAudioSE.isPlaying;
    }

    public void Stop()
    {
        curAudioSE.Stop();
        // Clearing the name lets the next PlayBGM restart even the current track, though this
        // method does not stop the music source itself.
        curMusicName = "";
    }

    private void Update()
    {
        if (_cacheTags.Count > 0)
        {
            // Keys are copied to an array first, because removing from a Dictionary while
            // enumerating its Keys throws.
            foreach (string key in _cacheTags.Keys.ToArray())
            {
                if (_cacheTags[key] >= 0f)
                {
                    _cacheTags[key] -= Time.deltaTime;
                    // An entry at zero or below is removed, which lets onlyOnceStay play that name
                    // again.
                    if (_cacheTags[key] <= 0)
                    {
                        _cacheTags.Remove(key);
                    }
                }
            }
        }
    }
}
