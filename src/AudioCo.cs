/*
 * Plays one clip on a pooled audio object and keeps it in step with the game's pause flag, then
 * hands the object back to PoolMgr once the clip has finished. Init starts playback and a
 * per-frame coroutine, and setting pausePlay to true lets the sound ignore the game pause.
 */
using System.Collections;
using UnityEngine;

public class AudioCo : MonoBehaviour
{
    public AudioSource audioSource;
    #region 初始化音源

    public bool pausePlay;

    public void Init(AudioClip audioClip)
    {
        PlaySound(audioClip);
    }
    #endregion
    #region 播放音效

    void PlaySound(AudioClip audioClip)
    {
        audioSource.clip = audioClip;
        audioSource.Play();
        StartCoroutine(PlayAudioCoroutine());
    }

    IEnumerator PlayAudioCoroutine()
    {
        while (true)
        {
            if (GameMgr.instance.isGamePaused && !pausePlay)
            {
                // 暂停音频
                if (audioSource.isPlaying)
                {
                    audioSource.Pause();
                }
            }
            else
            {
                // 恢复音频
                if (!audioSource.isPlaying)
                {
                    audioSource.UnPause();
                }
            }

            // The end check comes after the pause step. While the game is paused and pausePlay is
            // false, a source that is not playing counts as paused rather than finished, so the
            // loop waits instead of pooling the object.
            if (!audioSource.isPlaying && (!GameMgr.instance.isGamePaused || pausePlay))
            {
                // 音频播放完毕且游戏未暂停时退出循环
                break;
            }

            yield return null; // 等待下一帧
        }

        PoolMgr.Instance.Pushobj(gameObject); // 音频播放完毕后将该物体放入池中
    }
    #endregion
}
