/*
 * Defines the editor-created asset for a worker role and the serializable data it carries: a name,
 * a sprite, a move speed, resource costs, a carrying weight and three lists of per-work-type
 * values. SimRole ties a role type to its asset and its stats. SimWork pairs a work type with a
 * number and a disable flag that other scripts switch on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Sim/SimRoleConf", menuName = "Conf/Sim/SimRoleConf")]
public class SimRoleConf : ScriptableObject
{
    [SerializeField]
    public SimRoleAb simRoleAb;
}

[System.Serializable]
public class SimRoleAb
{
    [SerializeField]
    public string roleName;

    [SerializeField]
    public Sprite roleImg;
    [SerializeField]
    public float moveSpeed;
    [SerializeField]
    public List<SimRes> resCostList;

    [SerializeField]
    public float carryResWeight;

    [SerializeField]
    public List<SimWork> workLevelList;
     [SerializeField]
    public List<SimWork> workNumList;

    [SerializeField]
    public List<SimWork> workTimeist;
}


[System.Serializable]
public class SimRole
{
    [SerializeField]
    public SimRoleType roleType;

    [SerializeField]
    public SimRoleConf simRoleConf;

    [SerializeField]
    public SimRoleAb simRoleAb;
}

[System.Serializable]
public class SimWork 
{
    [SerializeField]
    public SimWorkType simWorkType;

    [SerializeField]
    public float workNum;

    [SerializeField]
    public bool disable;

    public SimWork(SimWorkType simWorkType, float workNum)
    {
        this.simWorkType = simWorkType;
        this.workNum = workNum;
        // New work entries start enabled.
        this.disable = false;
    }
}
