/*
 * Holds the shared state of the sim manager, one MonoBehaviour split across partial class files,
 * and publishes it through the static Instance set in Awake. Start fixes the worker cap and builds
 * the cards and group buttons once. Update then redraws the detail cards, worker info, build-card
 * cooldowns and group counts every frame.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using DG.Tweening;
using System;

public partial class SimMgr : MonoBehaviour
{
    public static SimMgr Instance;
    private void Awake()
    {
        Instance = this;
    }
    public GameObject BuildGo;
    public GameObject SimRoleGo;
    
    public SimRoleConf simRoleConf;

    public int workerNumMax;
    public List<GameObject> workerList;
    public List<SimRoleGroup> workerGroupList;
    [SerializeField]
    public List<SimBuild> buildList;

    private bool canGen = false;
    public GameObject genWorkerMask;
    public TMP_Text workerNumText;
    public GameObject workerUIList;
    public GameObject workerUIGo;
    [Header("工人详细信息")]
    public Image workerImg;
    public TMP_Text workerNameText;
    public List<RoleCardResCostGo> workerCostList;


    // Start is called before the first frame update
    void Start()
    {
        // Start sets the cap to 5 regardless of the inspector value; JudgeGenWorker refuses hiring
        // once workerList reaches it.
        workerNumMax = 5;
        // 符合游戏机制的生成建造的卡牌
        GenBuildCard();
        // 符合游戏机制的生成人物的卡牌
        GenSimRoleCard();
        // 工人分组的加减按钮
        InitWorkerGroup();
    }

    // Update is called once per frame
    private void Update()
    {

        // 控制建筑卡牌/人物卡牌查看界面的显示
        ShowBuildDetailCard();
        ShowSimRoleDetailCard();
        // 实时更新工人的信息
        UpdateWorkerInfo();
        // 实时更新建造卡牌的cd
        UpdateSimBuildCardListCD();
        // 实时更新工人分组的人数
        UpdateWorkerGroup();
    }
}
/// <summary>
/// groupNum tracks the size of workerList, and DistributeWorker and RestWorker change both
/// together.
/// </summary>
[Serializable]
public class SimRoleGroup
{
    [SerializeField]
    public SimRoleType roleType;
    [SerializeField]
    public int groupNum;
    [SerializeField]
    public GameObject ui;
    [SerializeField]
    public List<GameObject> workerList;
}
