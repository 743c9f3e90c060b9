/*
 * A ScriptableObject asset that maps each AudioType to a list of clips; AudioMgr uses the first
 * entry matching a type and plays a random clip from it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Audio/AudioConf", menuName = "Conf/Audio/AudioConf")]
public class AudioConf : ScriptableObject
{
    [SerializeField] public List<AudioTypeConf> AudioTypeConfList; // 音频类型配置列表
}

[System.Serializable]
public class AudioTypeConf
{
    [SerializeField] public AudioType audioType; // 音频类型枚举
    [SerializeField] public List<AudioClip> audioClipList; // 音频类型对应的音频剪辑列表
}
