using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏资源的获取：预制体与配置都从Resources中按名字加载
/// </summary>
public class GameResMgr : MonoBehaviour
{
    public static GameResMgr Instance;

    /// <summary>
    /// The shared asset that carries the chosen level from the level choose scene into the fight.
    /// </summary>
    public static LocalDataConf LocalDataConf => Resources.Load<LocalDataConf>("Conf/Main/LocalDataConf");

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Null when no prefab has that name.
    /// </summary>
    public GameObject RolePrefabList(string roleName)
    {
        return Resources.Load<GameObject>("Role/Prefab/" + roleName);
    }

    /// <summary>
    /// One entry per known name; repeated names are added once and unknown names are left out.
    /// </summary>
    public Dictionary<string, GameObject> RolePrefabList(List<string> roleNameList)
    {
        Dictionary<string, GameObject> rolePrefabDic = new Dictionary<string, GameObject>();
        for (int i = 0; i < roleNameList.Count; i++)
        {
            GameObject rolePrefab = RolePrefabList(roleNameList[i]);
            if (rolePrefab != null && !rolePrefabDic.ContainsKey(roleNameList[i]))
            {
                rolePrefabDic.Add(roleNameList[i], rolePrefab);
            }
        }
        return rolePrefabDic;
    }

    public GameObject WeaponPrefabList(string weaponName)
    {
        return Resources.Load<GameObject>("Weapon/Prefab/" + weaponName);
    }

    public GameObject SimRolePrefabList(string roleName)
    {
        return Resources.Load<GameObject>("SimRole/Prefab/" + roleName);
    }

    public GameObject SimAnimalPrefabList(string animalName)
    {
        return Resources.Load<GameObject>("SimAnimal/Prefab/" + animalName);
    }

    public SimBuildConf GetSimBuildConf(string buildName)
    {
        return Resources.Load<SimBuildConf>("SimBuild/Conf/" + buildName);
    }

    public SimRoleConf GetSimRoleConf(string roleName)
    {
        return Resources.Load<SimRoleConf>("SimRole/Conf/" + roleName);
    }
}
