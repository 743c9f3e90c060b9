/*
 * ScriptableObject data for one level: its id, name, game modes and disabled flag, starting Sim
 * resources, buildings, roles and grid types, role selection limits, timed enemy waves, and
 * rewards. Nested serializable classes describe each wave's roles with weapon chances and map role
 * or grid configs to lists of grid positions.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Level/LevelConf", menuName = "Conf/Level/LevelConf")]
public class LevelConf : ScriptableObject {
    [SerializeField]
    public int levelId;
    [SerializeField]
    public string levelName;
    [SerializeField]
    public List<GameMode> gameModeList;
    [SerializeField]
    public bool disable;

    [Header("初始")]

    [SerializeField]
    public List<SimRes> startSimRes;
    [SerializeField]
    public SimInitBuildConf simInitBuildConf;
    [SerializeField]
    public List<RoleAndGrid> initRoleConf;
    [SerializeField]
    public List<GridTypeAndGrid> initGridConf;

    [Header("选人")]

    [SerializeField]
    public List<RoleAbConf> onlyCanChooseRoleList;
    [SerializeField]
    public List<RoleAbConf> banRoleList;
    [SerializeField]
    public bool chooseRoleDisable;

    [SerializeField]
    public List<RoleAbConf> mustUseRoleList;

    [Header("波数")]

    [SerializeField]
    public List<LevelWave> waveList;
    
    [Header("奖励")]

    [SerializeField]
    public List<int> unlockLevelIdList;
    [SerializeField]
    public int levelRewardCoin;
    [SerializeField]
    public List<RoleAbConf> levelRewardRole;
    [SerializeField]
    public List<SimBuildConf> levelRewardSimBuild;
    [SerializeField]
    public List<SimRoleConf> levelRewardSimRole;
    [SerializeField]
    public List<string> levelRewardTool;
}

[System.Serializable]
public class LevelWave {
    [SerializeField]
    public int waveId;
    [SerializeField]
    public int waveTime;
    /// <summary>
    /// Each entry pairs a role config with a count and the weapons it may be given.
    /// </summary>
    [SerializeField]
    public List<LevelWaveRole> waveRoleList;
}

[System.Serializable]
public class LevelWaveRole {
    [SerializeField]
    public RoleAbConf roleAb;
    [SerializeField]
    public int roleNum;
    [SerializeField]
    public List<LevelRoleWeapon> weaponList;
}

[System.Serializable]
public class LevelRoleWeapon {
    [SerializeField]
    public WeaponConf weaponConf;
    [SerializeField]
    public float equipWeaponChance; //生成概率
}

[System.Serializable]
public class RoleAndGrid {
    [SerializeField]
    public RoleAbConf roleAbConf;
    /// <summary>
    /// Grid coordinates at which this role config is placed when the level starts.
    /// </summary>
    [SerializeField]
    public List<Vector2> gridPosList;
}

[System.Serializable]
public class GridTypeAndGrid {
    [SerializeField]
    public GridConf gridConf;
    /// <summary>
    /// Grid coordinates given this grid config when the level starts.
    /// </summary>
    [SerializeField]
    public List<Vector2> gridPosList;
}
