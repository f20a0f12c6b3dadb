/*
 * Singleton that owns the game's audio. It finds or creates one AudioListener and attaches a
 * background-music source and an effect source to it. Sounds are named relative to Resources/Sound
 * and loaded synchronously inside a coroutine, then either looped on the music source or played
 * once at the world origin. Separate flags gate music and effects, while StateMusic mutes
 * everything by switching off the listener and zeroing both volumes. Initialize must run first,
 * since most playback paths use the sources it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuaraVan
{
    /////////管理音乐管理
    public class MusicManager : Singleton<MusicManager>
    {
        public AudioListener m_cAudioListener;//监视器
        public AudioSource m_cAudioSource;//背景音乐
        public AudioSource m_cAudioSourceEffict;
        /// <summary>
        /// 可以播放背景音乐
        /// </summary>
        public bool m_bBGMEnable = true;

        /// <summary>
        /// 是否可以播放音效
        /// </summary>
        public bool m_bSoundEnable = true;

        /// <summary>
        /// 音量大小
        /// </summary>
        public float m_fVloume = 1.0f;

        /// <summary>
        /// 记录最后的背景音乐
        /// </summary>
        public AudioClip lastBgClip;//AudioClip是一个小型的可以被加载到内存中的音频文件 
        public void Initialize()
        {
            //初始化
            m_cAudioListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
            // If no listener exists, one is added to the UI camera. The music and effect sources
            // are then placed on the listener's object.
            if (m_cAudioListener == null && GameRoot.Instance.m_UICamera != null)
            {
                m_cAudioListener = GameRoot.Instance.m_UICamera.gameObject.AddComponent<AudioListener>();
            }

            m_cAudioSource = m_cAudioListener.GetComponent<AudioSource>();
            if (m_cAudioSource == null)
            {
                m_cAudioSource = m_cAudioListener.gameObject.AddComponent<AudioSource>();
            }
            // This guard stops a repeated Initialize call from adding another effect source.
            if (m_cAudioSourceEffict == null)
            {
                m_cAudioSourceEffict = m_cAudioListener.gameObject.AddComponent<AudioSource>();
            }
        }

        public void LoadMusic(eAudioType Type, string Musicpath)
        {
            string path = "Sound/" + Musicpath;
            switch (Type)
            {
                //播放背景音乐
                case eAudioType.AudioSourceBGM:
                    // Requests are dropped, not deferred, while the matching flag is off.
                    if (EnableBGM)
                    {
                        GameRoot.StartCoroutine(SetAudio(path, m_cAudioSource, Type));
                    }
                    break;
                case eAudioType.AudioSourceEffict:
                    if (EnableSoundEffect)
                    {
                        // Effects are also handed the music source, but SetAudio plays effect
                        // clips with PlayClipAtPoint and never uses it.
                        GameRoot.StartCoroutine(SetAudio(path, m_cAudioSource, Type));
                    }
                    break;
            }
        }

        /// <summary>
        /// Plays the last bg music.播放上一个背景音乐
        /// </summary>
        public void PlayLastBgm()
        {
            if (EnableBGM)
            {
                // Replays the clip recorded by the last successful PlayBG, starting it again from
                // the beginning.
                m_cAudioSource.clip = lastBgClip;
                AudioModel(m_cAudioSource, eAudioType.AudioSourceBGM);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MusicManager"/> enable sound effect.
        /// </summary>
        /// <value> true 可以播放音效.</value>
        public bool EnableSoundEffect
        {
            get
            {
                return m_bSoundEnable;
            }
            set
            {
                m_bSoundEnable = value;
            }
        }

        /// <summary>
        /// 是否开启声音效果
        /// </summary>
        /// <value> true 开启音效.</value>
        public bool StateMusic
        {
            get
            {
                return m_cAudioListener.enabled;
            }
            set
            {
                // Disabling the listener silences all audio. The volumes are also forced to 1 or
                // 0, which overrides m_fVloume until AudioModel next sets it.
                m_cAudioListener.enabled = value;
                if (value)
                {
                    PlayLastBgm();
                }
                m_cAudioSource.volume = value ? 1 : 0;
                m_cAudioSourceEffict.volume = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MusicManager"/> enable BGM.
        /// </summary>
        /// <value> true 开启背景音乐.</value>
        public bool EnableBGM
        {
            get
            {
                return m_bBGMEnable;
            }
            set
            {
                m_bBGMEnable = value;
                // Turning music on resumes it through PlayBGM, which acts only when the source is
                // idle.
                if (m_bBGMEnable == false)
                {
                    StopBGM();
                }
                else
                {
                    PlayBGM();
                }
            }
        }

        /// <summary>
        /// Stops the BG.停止播放背景音乐
        /// </summary>
        public void StopBGM()
        {
            if (m_cAudioSource != null && m_cAudioSource.isPlaying)
            {
                m_cAudioSource.Stop();
            }
        }

        /// <summary>
        /// Plays the BG.开始播放背景音乐
        /// </summary>
        public void PlayBGM()
        {

            // Skipped while the source is already playing, so re-enabling music does not restart
            // the track.
            if (m_cAudioSource != null && !m_cAudioSource.isPlaying)
            {
                ActNowBGMusic();
            }
        }

        /// <summary>
        /// 立刻播放背景音乐
        /// </summary>
        public void ActNowBGMusic()
        {
            if (EnableBGM)
            {
                AudioModel(m_cAudioSource, eAudioType.AudioSourceBGM);
            }
        }

        /// <summary>
        /// Sets the audio.设置音频，从Resources加载音频资源
        /// </summary>
        /// <returns>The audio.</returns>
        /// <param name="StrPath">String path.</param>
        /// <param name="source">Source.</param>
        /// <param name="Type">Type.</param>
        IEnumerator SetAudio(string StrPath, AudioSource source, eAudioType Type)
        {
            // Loading is synchronous, so the clip is ready in the same frame the coroutine starts.
            // A missing clip is logged both here and in Util, and the request ends.
            AudioClip clip = Util.LoadResource(StrPath) as AudioClip;//加载本地资源

            if (clip == null)
            {
                Debug.LogError("StrPath   " + StrPath);
                yield break;
            }

            if (Type == eAudioType.AudioSourceBGM)
            {
                source.clip = clip;
                AudioModel(m_cAudioSource, Type);//是否开启音效
                // Recorded only after a successful load, so PlayLastBgm replays the most recent
                // background track.
                lastBgClip = m_cAudioSource.clip;
            }
            else if (Type == eAudioType.AudioSourceEffict)
            {
                // Effect clips play on a temporary source at the world origin, so overlapping
                // effects do not cut each other off.
                AudioSource.PlayClipAtPoint(clip, Vector3.zero);
            }
            else
            {//播放音效
                source.clip = clip;
                source.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Audios the model.播放音乐 //是否循环 和 音量大小
        /// </summary>
        /// <param name="_AudioSource">_ audio source.</param>
        /// <param name="type">Type.</param>
        void AudioModel(AudioSource _AudioSource, eAudioType type)
        {
            _AudioSource.volume = m_fVloume;//音量大小
            // Only music loops. The EnableBGM check below applies to every source passed in.
            _AudioSource.loop = type == eAudioType.AudioSourceBGM;//是否循环
            if (EnableBGM)
            {
                _AudioSource.Play();//开始播放
            }
            else
            {
                _AudioSource.Stop();
            }
        }

        //特效
        public void PlayEFF(string SoundNeme)
        {
            LoadMusic(eAudioType.AudioSourceEffict, SoundNeme);
        }

        //背景音乐
        public void PlayBG(string SoundNeme)
        {
            LoadMusic(eAudioType.AudioSourceBGM, SoundNeme);
        }
    }
}
