/*
 * Plays sounds by taking an AudioPrefab instance from PoolMgr, parenting it under
 * GameMgr.instance.tempGo and starting it through AudioCo.Init. The sound can be a single clip, a
 * random clip from a list, or a random clip configured for an AudioType. The static Instance is
 * set in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioMgr : MonoBehaviour
{
    public static AudioMgr Instance;
    public AudioConf audioConf;
    public GameObject AudioPrefab; // 音频播放器的预制体，通过实例化生成
    public AudioClip audioClip1;
    public AudioSource audioSource; // 音频源组件
    
    private void Awake()
    {
        AudioMgr.Instance = this;
    }

    private void Start()
    {
        
    }

    #region 播放声音

    public void PlayAudio(AudioClip audioClip)
    {
        GameObject _audioObj = PoolMgr.Instance.GetObj(AudioPrefab); // 创建之前AudioPrefab的音频播放器实例
        _audioObj.transform.SetParent(GameMgr.instance.tempGo.transform);
        // pausePlay is set on every call before Init, because a pooled object keeps the value from
        // its last use and Init starts the coroutine that reads it.
        _audioObj.GetComponent<AudioCo>().pausePlay = false;
        _audioObj.GetComponent<AudioCo>().Init(audioClip);
    }
    
    public void PlayAudio(List<AudioClip> audioClipList)
    {
        GameObject _audioObj = PoolMgr.Instance.GetObj(AudioPrefab);// 创建之前AudioPrefab的音频播放器实例
        _audioObj.transform.SetParent(GameMgr.instance.tempGo.transform);
        _audioObj.GetComponent<AudioCo>().pausePlay = false;
        // Random.Range with int bounds excludes the upper bound, so with three clips the index is
        // 0, 1 or 2; the list needs at least one clip.
        _audioObj.GetComponent<AudioCo>().Init(audioClipList[Random.Range(0, audioClipList.Count)]);
    }
    public void PlayAudio(AudioType audioType)
    {
        // Without the flag, the sound pauses along with the game.
        PlayAudio(audioType, false);
    }
    /// <summary>
    /// 通过传入的AudioType类型，播放对应的音效
    /// </summary>
    /// <param name="audioType"></param>
    public void PlayAudio(AudioType audioType,bool noPuase)
    {
        if (audioType == AudioType.无)
        {
            return;
        }

        // Only the first config entry with this audioType is used; later entries for the same type
        // are ignored.
        List<AudioClip> _audioClipList = audioConf.AudioTypeConfList.FirstOrDefault(_audioTypeConf => _audioTypeConf.audioType == audioType).audioClipList;
        
        GameObject _audioObj = PoolMgr.Instance.GetObj(AudioPrefab);// 创建之前AudioPrefab的音频播放器实例
        _audioObj.transform.SetParent(GameMgr.instance.tempGo.transform);
        _audioObj.GetComponent<AudioCo>().pausePlay = noPuase;
        _audioObj.GetComponent<AudioCo>().Init(_audioClipList[Random.Range(0, _audioClipList.Count)]);
    }

    #endregion
}
