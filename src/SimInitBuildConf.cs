/*
 * Asset listing the buildings SimBuildMgr.InitBuild places at level start.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Conf/Sim/SimInitBuildConf", menuName = "Conf/Sim/SimInitBuildConf")]
public class SimInitBuildConf :ScriptableObject
{
    public List<SimBuildConf> simBuildConfList;
}
