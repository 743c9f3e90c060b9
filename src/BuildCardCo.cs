/*
 * Card that places simulation buildings, built on the base card's event hooks. InitData clones the
 * building config, then shows or creates one cost row for each resource in the config's cost list.
 * Placement checks go to the building manager together with the cooldown. Actions run only in
 * either simulation mode: hover shows the building detail card, beginning a drag starts building
 * when placement is allowed, and ending the drag either generates the building or cancels it.
 * CalCD only mirrors cd against the config's cardCD and never changes it.
 */
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class BuildCardCo:CardCo
{
    public SimBuildConf simBuildConf;
    public GameObject BuildAbGo;
    public GameObject ResNumGo;
    
    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void InitData()
    {
        base.InitData();
        // Instantiate clones the config asset, so this card's copy is separate from the asset; the
        // card image is read from the clone.
        simBuildConf = Instantiate(simBuildConf);
        roleImg.sprite = simBuildConf.buildImg;
        // Every existing cost row is hidden first; only resources in this building's cost list are
        // shown again below.
        for (int i = 0; i < resCostGoList.Count; i++)
        {
            resCostGoList[i].resCostGo.SetActive(false);
        }
        
        for (int i = 0; i < simBuildConf.resCostList.Count; i++)
        {
            #region 花费

            // A row whose resource type matches is reused; otherwise a row is created. E.g., cost
            // [wood 5, gold 2] with only a wood row present: the wood row shows 5 and a new gold
            // row is added.
            if (resCostGoList.Any(_resGo => _resGo.simResType == simBuildConf.resCostList[i].simResType))
            {
                RoleCardResCostGo roleCardResCost =
                    resCostGoList.FirstOrDefault(_resGo => _resGo.simResType == simBuildConf.resCostList[i].simResType);
                #region 赋值
                roleCardResCost.resCostGo.SetActive(true);
                roleCardResCost.resCostText.text =
                    simBuildConf.resCostList.FirstOrDefault(_res => _res.simResType == roleCardResCost.simResType)
                        .resNum.ToString();
                #endregion
            }
            else
            {
                // SetParent keeps world scale by default, so local scale is reset to 1 under
                // BuildAbGo.
                GameObject resCostGo = Instantiate(ResNumGo);
                resCostGo.transform.SetParent(BuildAbGo.transform);
                resCostGo.transform.localScale = new Vector3(1, 1, 1);

                #region 初始化

                // The prefab needs children named 花费数值 and 图标; Find returns null for a missing
                // child, and the following GetComponent call then throws.
                RoleCardResCostGo roleCardResCostGo = new RoleCardResCostGo(simBuildConf.resCostList[i].simResType,resCostGo,
                    resCostGo.transform.Find("花费数值").GetComponent<TMP_Text>()
                );
                    
                #endregion
                #region 赋值

                roleCardResCostGo.resCostText.text =
                    simBuildConf.resCostList.FirstOrDefault(_res => _res.simResType == roleCardResCostGo.simResType)
                        .resNum.ToString();

                roleCardResCostGo.resCostGo.transform.Find("图标").GetComponent<Image>().sprite =
                    ResMgr.Instance.simResTypeConf.simResTypeList.FirstOrDefault(_res =>
                        _res.resType == simBuildConf.resCostList[i].simResType).img;

                #endregion
                // Adding the row to the list lets a later entry of the same type take the reuse
                // branch.
                resCostGoList.Add(roleCardResCostGo);
            }
            #endregion
        }
    }

    public override bool JudgeCanPlace()
    {
        // Placeable only when the building manager accepts the config and cd is at or below zero.
        return SimBuildMgr.Instance.JudgeCanPlace(simBuildConf)&&cd<=0;
    }

    public override void CardIn()
    {
        // After the base call, the building detail is shown and both role detail cards are hidden,
        // so one detail card is visible at a time.
        if (GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟) || GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图))
        {
            base.CardIn();
            SimMgr.Instance.SetBuildDetailCard(simBuildConf);

            #region 常规操作

            UIMgr.Instance.roleDetailCardShow = false;
            SimMgr.Instance.simRoleDetailCardShow = false;
            #endregion
        }
    }

    public override void CardOut()
    {
        if (GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟) || GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图))
        {
            base.CardOut();
            #region 常规操作
            SimMgr.Instance.buildDetailCardShow = false;
            #endregion
        }
    }

    public override void CardEndDrag()
    {
        if (GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟) || GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图))
        {
            base.CardEndDrag();
            // Only a drag that actually started building is resolved; canBuild chooses between
            // generating the building and cancelling with the detail card closed.
            if (SimBuildMgr.Instance.isbuilding)
            {
                if (SimBuildMgr.Instance.canBuild)
                {
                    SimBuildMgr.Instance.GenBuild();
                }
                else
                {
                    SimBuildMgr.Instance.CancelPlace();
                    CardOut();
                }
            }
        }
    }

    public override void Selected()
    {
        base.Selected();
        if (GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟) || GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图))
        {
            if (canPlace)
            {
                #region 常规操作

                // The manager gets its own clone of the config plus this card's object before
                // StartBuild runs.
                SimBuildMgr.Instance._buildConf = Instantiate(simBuildConf);
                SimBuildMgr.Instance._buildCard = gameObject;

                #endregion
                SimBuildMgr.Instance.StartBuild();
                AudioMgr.Instance.PlayAudio(AudioType.点击卡片, true);
            }    
        }
    }

    public override void CalCD()
    {
        // E.g., cd 3 with cardCD 10 gives a fill of 0.3; cd exactly 0 keeps the mask shown with an
        // empty fill, and any negative cd hides it.
        if (cd >= 0)
        {
            CDMask.SetActive(true);
            CDMask.GetComponent<Image>().fillAmount = cd / simBuildConf.cardCD;
        }
        else
        {
            CDMask.SetActive(false);
        }
    }

    public override void OnDragVoid()
    {
        base.OnDragVoid();
        // Pressing the right mouse button during a drag cancels the pending building placement.
        if (Input.GetMouseButtonDown(1))
        {
            SimBuildMgr.Instance.CancelPlace();
        }
    }
}
