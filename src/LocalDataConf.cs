/*
 * Asset holding the level configuration whose game mode list the fight scene reads.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Main/LocalDataConf", menuName = "Conf/Main/LocalDataConf")]
public class LocalDataConf : ScriptableObject
{
    [SerializeField] public LevelConf levelConf;
}
