/*
 * Runs the fight scene's card UI: Start fills the choose grid from the save and the level's rules
 * and puts must-use roles in the hand, Update shows or hides the role detail card from
 * roleDetailCardShow, and StartGame ends choosing once. roleAbConfList holds the chosen roles and
 * roleCardGoList their hand cards; GenRoleCard and RemoveRoleCard change only the second, so
 * callers keep both in step. Drop cards come from PoolMgr, so each one may be a reused object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 战斗场景的卡牌界面：选人、手牌、角色详情、掉落卡与开始战斗
/// </summary>
public class UIMgr : MonoBehaviour
{
    public static UIMgr Instance;

    #region ==选人==
    public GameObject chooseRoleUI;
    public GameObject CardGridGo;
    public GameObject roleChooseCard;
    //已选的角色
    public List<RoleAbConf> roleAbConfList;
    #endregion

    #region ==手牌==
    public GameObject roleCardGrid;
    public GameObject roleCard;
    public List<GameObject> roleCardGoList;
    #endregion

    #region ==角色详情==
    public GameObject roleDetailCard;
    public bool roleDetailCardShow;
    #endregion

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GenRoleChooseCard();
    }

    void Update()
    {
        ShowRoleDetailCard();
    }

    /// <summary>
    /// One choose card per role in the save. Banned roles, and roles outside a non-empty
    /// only-can-choose list, are banned; a level with chooseRoleDisable allows no choosing. Must-use
    /// roles start chosen and cannot be returned.
    /// </summary>
    public void GenRoleChooseCard()
    {
        LevelConf levelConf = GameResMgr.LocalDataConf.levelConf;
        roleAbConfList = new List<RoleAbConf>();
        for (int i = 0; i < DataSaveMgr.Instance.playerData.roleList.Count; i++)
        {
            GameObject rolePrefab = GameResMgr.Instance.RolePrefabList(DataSaveMgr.Instance.playerData.roleList[i]);
            // Roles with no prefab under Role/Prefab, or whose conf is disabled, get no choose
            // card at all, unlike banned roles, which still get one.
            if (rolePrefab == null || rolePrefab.GetComponent<RoleAbCo>().roleAbConf.disable)
            {
                continue;
            }
            RoleAbConf roleAbConf = rolePrefab.GetComponent<RoleAbCo>().roleAbConf;
            GameObject card = Instantiate(roleChooseCard, CardGridGo.transform);
            card.GetComponent<RoleChooseCardCo>().roleAbConf = roleAbConf;
            // Names are compared, not conf objects: with onlyCanChooseRoleList empty only
            // banRoleList bans; with it holding just A, role B is banned even when banRoleList is
            // empty.
            card.GetComponent<RoleChooseCardCo>().isBan = levelConf.banRoleList.Any(_conf => _conf.roleName == roleAbConf.roleName)
                || (levelConf.onlyCanChooseRoleList.Count > 0 && !levelConf.onlyCanChooseRoleList.Any(_conf => _conf.roleName == roleAbConf.roleName));
            card.GetComponent<RoleChooseCardCo>().canSelect = !levelConf.chooseRoleDisable;
            card.GetComponent<RoleChooseCardCo>().Init();
        }
        // Must-use roles are added without checking the save or the ban lists, and their hand
        // cards cannot be returned.
        for (int i = 0; i < levelConf.mustUseRoleList.Count; i++)
        {
            roleAbConfList.Add(levelConf.mustUseRoleList[i]);
            GenRoleCard(levelConf.mustUseRoleList[i], true);
        }
        // Colors are set only after every choose card exists and the must-use roles are in
        // roleAbConfList.
        for (int i = 0; i < CardGridGo.transform.childCount; i++)
        {
            CardGridGo.transform.GetChild(i).GetComponent<RoleChooseCardCo>().CardColor();
        }
    }

    public void GenRoleCard(RoleAbConf roleAbConf, bool cantUnSelect)
    {
        GameObject card = Instantiate(roleCard, roleCardGrid.transform);
        card.GetComponent<RoleCardCo>().roleAbConf = roleAbConf;
        card.GetComponent<RoleCardCo>().cantUnSelect = cantUnSelect;
        roleCardGoList.Add(card);
    }

    public void RemoveRoleCard(RoleAbConf roleAbConf)
    {
        // Finds the first hand card with the same role name; with none, nothing happens.
        GameObject card = roleCardGoList.FirstOrDefault(_card => _card.GetComponent<RoleCardCo>().roleAbConf.roleName == roleAbConf.roleName);
        if (card != null)
        {
            roleCardGoList.Remove(card);
            Destroy(card);
        }
    }

    /// <summary>
    /// 开始战斗按钮
    /// </summary>
    public void StartGame()
    {
        if (GameMgr.instance.isGameStarted)
        {
            return;
        }
        GameMgr.instance.isGameStarted = true;
        // Clearing the flag lets the next Update hide the detail card.
        roleDetailCardShow = false;
        CanvasUI.Instance.CloseUI(chooseRoleUI, null);
    }

    public void SetRoleDetailCard(RoleAbConf roleAbConf)
    {
        roleDetailCardShow = true;
        roleDetailCard.GetComponent<RoleDetailCardCo>().roleAbConf = roleAbConf;
        roleDetailCard.GetComponent<RoleDetailCardCo>().SetData();
    }

    public void ShowRoleDetailCard()
    {
        if (roleDetailCardShow)
        {
            roleDetailCard.SetActive(true);
            // Input.mousePosition is in screen pixels, so the card sits one pixel right of and one
            // below the cursor.
            roleDetailCard.transform.position = Input.mousePosition + new Vector3(1, -1, 0);
        }
        else
        {
            roleDetailCard.SetActive(false);
        }
    }

    /// <summary>
    /// A pooled drop card flying from start to end; its fields are set before Init reads them.
    /// </summary>
    public void GenRoleDropCard(GameObject card, RoleAbConf roleAbConf, bool shouldSetRoleAb, RoleAbility roleAb, string team, Vector3 startPos, Vector3 endPos)
    {
        GameObject dropCard = PoolMgr.Instance.GetObj(card);
        dropCard.transform.SetParent(GameMgr.instance.tempGo.transform);
        dropCard.transform.position = startPos;
        // A reused card still holds the last caller's values, so every field is overwritten before
        // Init.
        RoleDropCardCo roleDropCardCo = dropCard.GetComponent<RoleDropCardCo>();
        roleDropCardCo.roleAbConf = roleAbConf;
        roleDropCardCo.shouldSetRoleAb = shouldSetRoleAb;
        roleDropCardCo.roleAb = roleAb;
        roleDropCardCo.team = team;
        roleDropCardCo.startPos = startPos;
        roleDropCardCo.endPos = endPos;
        roleDropCardCo.Init();
    }
}
