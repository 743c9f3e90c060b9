/*
 * Card for placing a fighting role, built on the base card's hooks. InitData clones the role
 * ability config, sets the image, and shows or creates one cost row per resource in the config.
 * Placement checks go to the fight manager together with the cooldown. Beginning a drag hands the
 * config, card object, team and placement flags to the manager and starts placement; ending the
 * drag places the role or cancels. Clicking before the game starts removes the card from the
 * chosen list unless cantUnSelect is set.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class RoleCardCo:CardCo
{
    /// <summary>
    /// Role能力
    /// </summary>
    public RoleAbConf roleAbConf;
    public bool cantUnSelect;
    public GameObject RoleAbGo;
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
        // Instantiate clones the config, so this card's copy is separate from the asset.
        roleAbConf = Instantiate(roleAbConf);
        if (roleImg)
        {
            roleImg.sprite = roleAbConf.roleImg;    
        }
        
        for (int i = 0; i < resCostGoList.Count; i++)
        {
            resCostGoList[i].resCostGo.SetActive(false);
        }
        for (int i = 0; i < roleAbConf.resCostList.Count; i++)
        {
            #region 花费
            // A row whose resource type matches is reused; otherwise a row is made from ResNumGo.
            // E.g., cost [sun 50] with an existing sun row: that row is shown with the text 50.
            if (resCostGoList.Any(_resGo => _resGo.simResType == roleAbConf.resCostList[i].simResType))
            {
                RoleCardResCostGo roleCardResCost =
                    resCostGoList.FirstOrDefault(_resGo => _resGo.simResType == roleAbConf.resCostList[i].simResType);
                #region 赋值
                roleCardResCost.resCostGo.SetActive(true);
                roleCardResCost.resCostText.text =
                    roleAbConf.resCostList.FirstOrDefault(_res => _res.simResType == roleCardResCost.simResType)
                        .resNum.ToString();
                #endregion
            }
            else
            {
                GameObject resCostGo = Instantiate(ResNumGo);
                // Local scale is reset because SetParent keeps world scale by default.
                resCostGo.transform.SetParent(RoleAbGo.transform);
                resCostGo.transform.localScale = new Vector3(1, 1, 1);

                #region 初始化

                RoleCardResCostGo roleCardResCostGo = new RoleCardResCostGo(roleAbConf.resCostList[i].simResType,resCostGo,
                   resCostGo.transform.Find("花费数值").GetComponent<TMPro.TMP_Text>()
                );

                #endregion
                #region 赋值

                roleCardResCostGo.resCostText.text =
                    roleAbConf.resCostList.FirstOrDefault(_res => _res.simResType == roleCardResCostGo.simResType)
                        .resNum.ToString();

                roleCardResCostGo.resCostGo.transform.Find("图标").GetComponent<Image>().sprite =
                    ResMgr.Instance.simResTypeConf.simResTypeList.FirstOrDefault(_res =>
                        _res.resType == roleAbConf.resCostList[i].simResType).img;

                #endregion
                resCostGoList.Add(roleCardResCostGo);
            }
            #endregion
        }
    }

    public override bool JudgeCanPlace()
    {
        // Placeable when the fight manager accepts the config and cd is at or below zero.
        return FightMgr.Instance.JudgeCanPlace(roleAbConf)&&cd <= 0;
    }

    /// <summary>
    /// 展示详情
    /// </summary>
    public override void CardIn()
    {
        base.CardIn();
        // Shows the role detail and hides both simulation detail cards; SimMgr.Instance is checked
        // before use.
        UIMgr.Instance.SetRoleDetailCard(roleAbConf);
        if (SimMgr.Instance)
        {
            SimMgr.Instance.buildDetailCardShow = false;
            SimMgr.Instance.simRoleDetailCardShow = false;    
        }
        
    }

    public override void CardOut()
    {
        base.CardOut();
        UIMgr.Instance.roleDetailCardShow = false;
    }

    public override void CardEndDrag()
    {
        base.CardEndDrag();
        if (FightMgr.Instance.isPlacing)
        {
            if (FightMgr.Instance.canPlace)
            {
                FightMgr.Instance.PlaceRole();
            }
            else
            {
                FightMgr.Instance.CancelPlace();
                CardOut();
            }
        }
    }

    public override void Selected()
    {
        base.Selected();
        if (canPlace)
        {
            //外部设置roleablilty，用于区分用哪种方式取RoleAb
            #region 常规操作

            FightMgr.Instance._roleAbConf = roleAbConf;
            FightMgr.Instance.shouldSetRoleAb = false;
            FightMgr.Instance._roleCard =gameObject;
            // Hand cards set freePlace false and shouldSetRoleAb false, while drop cards set
            // freePlace true and pass their own values.
            FightMgr.Instance.freePlace = false;
            // The team is team2 in the 我是僵尸 mode and team1 in every other mode.
            if (GameMgr.instance.gameModeList.Contains(GameMode.我是僵尸))
            {
                FightMgr.Instance.team = "team2";
            }
            else
            {
                FightMgr.Instance.team = "team1";
            }

            #endregion
            FightMgr.Instance.StartPlaceRole();
            AudioMgr.Instance.PlayAudio(AudioType.点击卡片, true);
        }
    }

    public override void CalCD()
    {
        // This card ticks its own cooldown: while cd is non-negative it drops by frame time and
        // the fill is cd over cardCD. E.g., cardCD 10 and cd 4 give a fill of 0.4. The mask is set
        // active on every call, even after cd falls below zero.
        if (CDMask)
        {
            CDMask.SetActive(true);
            if (cd >= 0)
            {
                cd -= Time.deltaTime;
                CDMask.GetComponent<Image>().fillAmount = cd / roleAbConf.cardCD * 1;
            }
        }
    }
    /// <summary>
    /// 除卡，仅适用于中央点击
    /// </summary>
    public override void RemoveCard()
    {
        if (cantUnSelect)
        {
            return;
        }
        // Acts only if a config with the same roleName is chosen. The first match is removed,
        // every choice card under CardGridGo recolours so this role turns white again, and the UI
        // manager then removes this card.
        if (UIMgr.Instance.roleAbConfList.Any(_conf => _conf.roleName == roleAbConf.roleName))
        {
            CardOut();
            UIMgr.Instance.roleAbConfList.Remove(UIMgr.Instance.roleAbConfList.FirstOrDefault(_conf=>_conf.roleName == roleAbConf.roleName));
            for (int i = 0; i < UIMgr.Instance.CardGridGo.transform.childCount; i++)
            {
                UIMgr.Instance.CardGridGo.transform.GetChild(i).GetComponent<RoleChooseCardCo>().CardColor();
            }
            UIMgr.Instance.RemoveRoleCard(roleAbConf);
        }
    }

    public override void OnDragVoid()
    {
        base.OnDragVoid();
        // Pressing the right mouse button during a drag cancels the pending placement.
        if (Input.GetMouseButtonDown(1))
        {
            FightMgr.Instance.CancelPlace();
        }

    }
    
}
