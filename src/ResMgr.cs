using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 玩家当前拥有的资源与资源栏
/// </summary>
public class ResMgr : MonoBehaviour
{
    public static ResMgr Instance;

    //当前资源，每种资源一项
    public List<SimRes> resList;
    //资源种类配置(图标、重量)
    public SimResTypeConf simResTypeConf;
    //场景中掉落的资源(ResCo)
    public GameObject resGo;
    //飞向资源栏的资源(ResUICo)
    public GameObject resUIGo;
    //资源栏
    public GameObject resCostGo;
    //资源栏中每种资源的数值
    public List<RoleCardResCostGo> resCostGoList;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        ResUI();
    }

    /// <summary>
    /// One entry per resource type, starting from the level's startSimRes; types the level does not
    /// list start at 0.
    /// </summary>
    public void Init()
    {
        List<SimRes> startSimRes = GameResMgr.LocalDataConf.levelConf.startSimRes;
        resList = new List<SimRes>();
        foreach (SimResType simResType in Enum.GetValues(typeof(SimResType)))
        {
            resList.Add(new SimRes(simResType, startSimRes.Where(_res => _res.simResType == simResType).Sum(_res => _res.resNum)));
        }
    }

    public void ResUI()
    {
        for (int i = 0; i < resCostGoList.Count; i++)
        {
            resCostGoList[i].resCostText.text = resList.FirstOrDefault(_res => _res.simResType == resCostGoList[i].simResType).resNum.ToString();
        }
    }
}
