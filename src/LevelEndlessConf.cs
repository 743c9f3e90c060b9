/*
 * ScriptableObject data for an endless level: time and level increments plus a list of EndlessWave
 * stages. Each stage has a level cap, a time, and the role and weapon configs it draws from.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Level/LevelEndlessConf", menuName = "Conf/Level/LevelEndlessConf")]
public class LevelEndlessConf : ScriptableObject {
    [SerializeField]
    public int levelId;
    [SerializeField]
    public string levelName;

    [Header("基础")]
    
    [SerializeField]
    public float levelTimeAdd;
    [SerializeField]
    public float levelLvAdd;
    [SerializeField]
    public List<EndlessWave> endlessWaveList;
}

[System.Serializable]
public class EndlessWave {
    [SerializeField]
    public float levelMaxLv;
    [SerializeField]
    public float levelTime;
    [SerializeField]
    public List<RoleAbConf> levelRoleList;
    [SerializeField]
    public List<WeaponConf> levelWeaponList;
}
