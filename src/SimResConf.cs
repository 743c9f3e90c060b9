/*
 * A ScriptableObject asset pairing one resource, a SimRes of type and amount, with the per-unit
 * weight that SimRoleCo uses to limit a worker's load.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Sim/SimResConf", menuName = "Conf/Sim/SimResConf")]
public class SimResConf : ScriptableObject
{
    [SerializeField]
    public SimRes simRes;

    [SerializeField]
    public float simResWeight;
}
[System.Serializable]
public class SimRes
{
    public SimRes(SimResType simResType, float resNum)
    {
        this.simResType = simResType;
        this.resNum = resNum;
    }

    [SerializeField]
    public SimResType simResType;
    [SerializeField]
    public float resNum;
}
