/*
 * Holds two editor-assigned lists of weapon configurations, one for hat weapons and one for
 * close-combat weapons, as a creatable asset.
 */
using System.Collections.Generic;
using UnityEngine;
//游戏数据的存放
[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Main/GameData", menuName = "Conf/Main/GameData")]
public class GameData : ScriptableObject
{
    [Header("帽子武器列表")]
    [SerializeField] public List<WeaponConf> weaponConfHatList;
    [Header("近战武器列表")]
    [SerializeField] public List<WeaponConf> weaponConfCloseList;
}
