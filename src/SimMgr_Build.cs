/*
 * Translates between work types, resource types and building types by scanning the SimResTypeConf
 * list held by ResMgr, and manages the building and role cards. GenBuildCard and GenSimRoleCard
 * resolve the player's saved lists into configs and instantiate one fading card per entry. Detail
 * cards work through flags: the Set methods fill a card and raise its flag, the Show methods run
 * each frame from Update to show the card at the cursor or hide it, and CloseDetailCard lowers
 * both flags.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public partial class SimMgr : MonoBehaviour
{
    public List<SimRoleConf> simRoleConfList;
    public GameObject simRoleCard;
    public GameObject simRoleCardGrid;
    public GameObject simRoleDetailCard;
    public bool simRoleDetailCardShow = false;

    public List<SimBuildConf> simBuildConfList;
    public GameObject buildCard;
    public GameObject buildCardGrid;
    public List<GameObject> simBuildCardList;
    public GameObject buildDetailCard;
    public bool buildDetailCardShow = false;
    #region 建筑
    /// <summary>
    /// Collects every resource type whose buildTypeList contains the given building; an unmatched
    /// building gives an empty list.
    /// </summary>
    public List<SimResType> BuildToRes(SimBuildType simBuildType)
    {
        List<SimResType> simResTypeList = new List<SimResType>();
        for (int i = 0; i < ResMgr.Instance.simResTypeConf.simResTypeList.Count; i++)
        {
            if (ResMgr.Instance.simResTypeConf.simResTypeList[i].buildTypeList.Contains(simBuildType))
            {
                simResTypeList.Add(ResMgr.Instance.simResTypeConf.simResTypeList[i].resType);
            }
        }
        return simResTypeList;
    }
    /// <summary>
    /// Concatenates the building lists of all entries with this work type, keeping duplicates;
    /// SimRoleCo.FindTargetBuild uses the result as its candidate building types.
    /// </summary>
    public List<SimBuildType> WorkToBuild(SimWorkType simWorkType)
    {
        List<SimBuildType> simBuildTypeList = new List<SimBuildType>();
        for(int i = 0; i < ResMgr.Instance.simResTypeConf.simResTypeList.Count; i++)
        {
            if (simWorkType == ResMgr.Instance.simResTypeConf.simResTypeList[i].simWorkType)
            {
                for(int j = 0; j < ResMgr.Instance.simResTypeConf.simResTypeList[i].buildTypeList.Count; j++)
                {
                    simBuildTypeList.Add(ResMgr.Instance.simResTypeConf.simResTypeList[i].buildTypeList[j]);
                }
            }
        }
        return simBuildTypeList;
    }
    public SimResType WorkToRes(SimWorkType simWorkType)
    {
        // 黄金 is returned when no entry has this work type; with several matches the loop keeps
        // going, so the last match wins.
        SimResType simResType = SimResType.黄金;
        for (int i = 0; i < ResMgr.Instance.simResTypeConf.simResTypeList.Count; i++)
        {
            if(ResMgr.Instance.simResTypeConf.simResTypeList[i].simWorkType == simWorkType)
            {
                simResType = ResMgr.Instance.simResTypeConf.simResTypeList[i].resType;
            }
        }
        return simResType;
    }
    public void GenBuildCard()
    {
        // simBuildConfList is rebuilt from the saved buildList, while simBuildCardList keeps any
        // earlier entries.
        simBuildConfList = new List<SimBuildConf>();
        for (int i = 0;i<DataSaveMgr.Instance.playerData.buildList.Count; i++)
        {
            SimBuildConf simBuildConf = GameResMgr.Instance.GetSimBuildConf(DataSaveMgr.Instance.playerData.buildList[i]);
            simBuildConfList.Add(simBuildConf);
        }
        for (int i = 0; i < simBuildConfList.Count; i ++)
        {
            GameObject obj = Instantiate(buildCard, buildCardGrid.transform);
            obj.GetComponent<BuildCardCo>().simBuildConf = simBuildConfList[i];
            obj.GetComponent<CanvasGroup>().alpha = 0;
            // Cards start transparent and fade to full alpha over 0.5 seconds; because obj is
            // declared inside the loop, each tween closure keeps its own card.
            DOTween.To(() => obj.GetComponent<CanvasGroup>().alpha, x => obj.GetComponent<CanvasGroup>().alpha = x, 1, 0.5f);
            simBuildCardList.Add(obj);
        }
    }
    public void UpdateSimBuildCardListCD()
    {
        // Cooldowns run only while the game is started and neither paused nor ended. A cd can end
        // slightly below zero; for example, 0.01 minus a 0.016 second frame gives -0.006.
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd)
        {
            for (int i = 0; i < simBuildCardList.Count; i++)
            {
                if (simBuildCardList[i].GetComponent<BuildCardCo>().cd > 0)
                {
                    simBuildCardList[i].GetComponent<BuildCardCo>().cd -= Time.deltaTime;
                }
            }
        }
    }
    public void SetBuildDetailCard(SimBuildConf simBuildConf)
    {
        // Raising the flag is enough, because ShowBuildDetailCard, called from Update every frame,
        // activates the card.
        buildDetailCardShow = true;
        buildDetailCard.GetComponent<SimBuildDetailCardCo>().simBuildConf = simBuildConf;
        buildDetailCard.GetComponent<SimBuildDetailCardCo>().SetData();
    }
    public void ShowBuildDetailCard()
    {
        if (buildDetailCardShow)
        {
            buildDetailCard.SetActive(true);
            // Input.mousePosition is in screen pixels, so the card is placed one pixel right of
            // and below the cursor and follows it every frame.
            buildDetailCard.transform.position = Input.mousePosition + new Vector3(1, -1, 0);
        }
        else
        {
            buildDetailCard.SetActive(false);
        }
    }
    #endregion

    #region SimRole
    public void GenSimRoleCard()
    {
        simRoleConfList = new List<SimRoleConf>();
        for (int i = 0; i < DataSaveMgr.Instance.playerData.simRoleList.Count; i++)
        {
            SimRoleConf simRoleConf = GameResMgr.Instance.GetSimRoleConf(DataSaveMgr.Instance.playerData.simRoleList[i]);
            simRoleConfList.Add(simRoleConf);
        }
        for (int i = 0; i < simRoleConfList.Count; i++)
        {
            // Role cards are not added to any list, so UpdateSimBuildCardListCD never reaches
            // them.
            GameObject obj = Instantiate(simRoleCard, simRoleCardGrid.transform);
            obj.GetComponent<SimRoleCardCo>().simRoleConf = simRoleConfList[i];
            obj.GetComponent<SimRoleCardCo>().Init();
            obj.GetComponent<CanvasGroup>().alpha = 0;
            DOTween.To(() => obj.GetComponent<CanvasGroup>().alpha, x => obj.GetComponent<CanvasGroup>().alpha = x, 1, 0.5f);
        }
    }
    public void SetSimRoleDetailCard(SimRoleConf simRoleConf)
    {
        simRoleDetailCardShow = true;
        simRoleDetailCard.GetComponent<SimRoleDetailCardCo>().simRoleConf = simRoleConf;
        simRoleDetailCard.GetComponent<SimRoleDetailCardCo>().SetData();
    }
    public void ShowSimRoleDetailCard()
    {
        if (simRoleDetailCardShow)
        {
            simRoleDetailCard.SetActive(true);
            simRoleDetailCard.transform.position = Input.mousePosition + new Vector3(1, -1, 0);
        }
        else
        {
            simRoleDetailCard.SetActive(false);
        }
    }
    #endregion

    public void CloseSimUIGo()
    {
        // The canvas is found by name on each call, and CloseDetailCard is handed to CloseUI as
        // the callback that lowers both detail-card flags.
        CanvasUI.Instance.CloseUI(GameObject.Find("Canvas_Sim_UI").GetComponent<CanvasSimUI>().SimMgrUIGo,CloseDetailCard);
    }
    public void CloseDetailCard()
    {
        buildDetailCardShow = false;
        simRoleDetailCardShow = false;
        
    }
}
