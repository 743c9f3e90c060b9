/*
 * An asset listing, for each resource, the work type that produces it, its SimResConf, an icon and
 * the building types that yield it; SimMgr and SimRoleCo search this list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Sim/SimResTypeConf", menuName = "Conf/Sim/SimResTypeConf")]
public class SimResTypeConf : ScriptableObject
{
    [SerializeField]
    public List<SimResTypeClass> simResTypeList;
}
[System.Serializable]
public class SimResTypeClass
{
    [SerializeField]
    public SimWorkType simWorkType;
    [SerializeField]
    public SimResType resType;
    [SerializeField]
    public SimResConf simResConf;
    [SerializeField]
    public Sprite img;
    [SerializeField]
    public List<SimBuildType> buildTypeList;
}
