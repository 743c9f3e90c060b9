/*
 * Runtime record of one placed building, holding its object, hit points, asset flag and yields;
 * SimBuildMgr builds one per placement and registers it with SimMgr.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SimBuild
{
    [SerializeField]
    public string buildName;
    [SerializeField]
    public SimBuildType buildType;
    [SerializeField]
    public GameObject buildGo;
    [SerializeField]
    public float buildHp;
    [SerializeField]
    public bool isAsset;

    [SerializeField]
    public List<SimRes> simBuildReturnResList;

    public SimBuild(string buildName, SimBuildType buildType, GameObject buildGo, float buildHp, bool isAsset, List<SimRes> simBuildReturnResList)
    {
        this.buildName = buildName;
        this.buildType = buildType;
        this.buildGo = buildGo;
        this.buildHp = buildHp;
        this.isAsset = isAsset;
        // Copied into a new list so adding or removing entries here leaves the configuration's
        // list unchanged.
        this.simBuildReturnResList = new List<SimRes>();
        for(int i = 0; i < simBuildReturnResList.Count; i++)
        {
            this.simBuildReturnResList.Add(simBuildReturnResList[i]);
        }
    }
}
