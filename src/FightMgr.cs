/*
 * Runs the battle scene: it spawns the level's starting units, lets the player drag a unit from a
 * card onto grid cells with a green or red highlight, charges resources for the unit and any
 * chosen gear, and each frame rebuilds both team lists and checks for victory. Placement runs in
 * order: StartPlaceRole creates a preview unit through StartPlaceRoleIE, Update calls
 * JudgePlaceRole every frame while isPlacing, and PlaceRole either commits through
 * StartPlaceRoleFinIE or calls CancelPlace. These methods share _role, _roleAbConf, gridList,
 * canPlace and isPlacing. The caller must set _roleAbConf, team and _roleCard before
 * StartPlaceRole.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Singleton scene manager; the static Instance is assigned in Awake, so other objects can reach it
/// from their Start onward.
/// </summary>
public class FightMgr : MonoBehaviour
{
    public static FightMgr Instance;
    /// <summary>
    /// Cells highlighted by the most recent placement check; each highlight pass clears their red
    /// and green markers before the list is replaced.
    /// </summary>
    protected List<Grid> gridList = new List<Grid>();


    public GameObject ResNumGo;

    public Team team1;
    public Team team2;

    //mouse select 
    public GameObject placeRole;
    /// <summary>
    /// Stats of the unit card currently being placed; StartPlaceRoleIE and the cost checks read it,
    /// and CancelPlace nulls it.
    /// </summary>
    public RoleAbConf _roleAbConf = null;
    public bool shouldSetRoleAb;
    public RoleAbility _roleAb;
    /// <summary>
    /// Tag given to the preview unit, so GetTeamMember files it under that team once it is placed.
    /// </summary>
    public string team;
    /// <summary>
    /// Preview unit that follows the pointer while isPlacing is true; it becomes the real unit when
    /// placement succeeds.
    /// </summary>
    public GameObject _role;
    public GameObject _roleCard;
    public bool isPlacing = false;
    /// <summary>
    /// Result of the latest JudgePlaceRole pass; JudgePlaceRoleByGrid only ever lowers it to false,
    /// so it must be reset to true before each pass.
    /// </summary>
    public bool canPlace = false;
    //weapon
    public bool freePlace = false;
    public Dropdown dropdownHat;
    public Dropdown dropdownHand1;

    public WeaponConf weaponConfHat;
    public WeaponConf weaponConfHand1;

    /// <summary>
    /// Decided once in StartPlaceRoleIE; PlaceRole charges gear cost only for the slots whose flag
    /// is set.
    /// </summary>
    public bool weaponEquipHat = false;
    public bool weaponEquipHand1 = false;

    /// <summary>
    /// Cost badges under each dropdown, cached by resource type so later selections reuse them
    /// instead of spawning new ones.
    /// </summary>
    public List<RoleCardResCostGo> resCostGoListHat = new List<RoleCardResCostGo>();
    public List<RoleCardResCostGo> resCostGoListHand1 = new List<RoleCardResCostGo>();

    //weapon

    //success
    public GameObject successUI;
    //success
    //loss
    public GameObject lossUI;
    //loss
    //reward
    public GameObject rewardCardGrid;
    public GameObject simpleCard;
    //reward

    public List<GameObject> IamZombieMarkList = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // Placement preview and victory checks run only while a game is in progress; once
        // JudgeSuccess sets isGameEnd, none of this runs again.
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGameEnd)
        {
            if (isPlacing)
            {
                JudgePlaceRole();
            }

            // Team lists must be rebuilt before JudgeSuccess, which reads the count of team2.
            GetTeamMember();
            JudgeSuccess();
        }
    }

    public void Init()
    {
        InitRole();
        DropDownInit();
    }

    /// <summary>
    /// Gear dropdowns exist only in the 我是僵尸 mode. New options are appended after whatever options
    /// the dropdown already holds, and index 0 is treated as "no gear".
    /// </summary>
    public void DropDownInit()
    {
        if (GameMgr.instance.gameModeList.Contains(GameMode.我是僵尸))
        {
            dropdownHat.gameObject.SetActive(true);
            dropdownHand1.gameObject.SetActive(true);


            for (int i = 0; i < GameMgr.instance.gameData.weaponConfHatList.Count; i++)
            {
                var data = new Dropdown.OptionData(GameMgr.instance.gameData.weaponConfHatList[i].weapon.weaponName, GameMgr.instance.gameData.weaponConfHatList[i].weapon.weaponImg);
                dropdownHat.options.Add(data);
            }

            for (int i = 0; i < GameMgr.instance.gameData.weaponConfCloseList.Count; i++)
            {
                var data = new Dropdown.OptionData(GameMgr.instance.gameData.weaponConfCloseList[i].weapon.weaponName, GameMgr.instance.gameData.weaponConfCloseList[i].weapon.weaponImg);
                dropdownHand1.options.Add(data);
            }


            // Index 0 clears the slot and hides its badges. Any other index loads the prefab under
            // Resources "Weapon/Prefab/" named by the option text, so a weapon's weaponName must
            // match its prefab name.
            dropdownHat.onValueChanged.AddListener((int index) =>
            {
                var selected = dropdownHat.value;
                if (selected == 0)
                {
                    weaponConfHat = null;
                    resCostGoListHat.ForEach(_resGo => _resGo.resCostGo.SetActive(false));
                }
                else
                {
                    weaponConfHat = Resources.Load<GameObject>("Weapon/Prefab/" + dropdownHat.options[selected].text).GetComponent<WeaponCo>().weaponConf;

                    SelectWeapon(dropdownHat, weaponConfHat, resCostGoListHat);
                }
            });


            dropdownHand1.onValueChanged.AddListener((int index) =>
            {
                var selected = dropdownHand1.value;
                if (selected == 0)
                {
                    weaponConfHand1 = null;
                    resCostGoListHand1.ForEach(_resGo => _resGo.resCostGo.SetActive(false));
                }
                else
                {
                    weaponConfHand1 = Resources.Load<GameObject>("Weapon/Prefab/" + dropdownHand1.options[selected].text).GetComponent<WeaponCo>().weaponConf;

                    SelectWeapon(dropdownHand1, weaponConfHand1, resCostGoListHand1);
                }
            });

        }
        else
        {
            dropdownHat.gameObject.SetActive(false);
            dropdownHand1.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows one cost badge per resource type in the weapon's cost list. All cached badges are
    /// hidden first, then each cost type either reuses the badge with the same type or gets a new
    /// one.
    /// </summary>
    public void SelectWeapon(Dropdown dropdown,WeaponConf weaponConf,List<RoleCardResCostGo> roleCardResCostGoList)
    {
        for(int i = 0; i < roleCardResCostGoList.Count; i++)
        {
            roleCardResCostGoList[i].resCostGo.SetActive(false);
        }

        for (int i = 0; i < weaponConf.weapon.resCostList.Count; i++)
        {
            // If two cost entries share a type, both map to one badge, and FirstOrDefault shows
            // the first entry's amount.
            if (roleCardResCostGoList.Any(_resGo => _resGo.simResType == weaponConf.weapon.resCostList[i].simResType))
            {
                var roleCardResCost = roleCardResCostGoList.FirstOrDefault(_resGo => _resGo.simResType == weaponConf.weapon.resCostList[i].simResType);
                roleCardResCost.resCostGo.SetActive(true);
                roleCardResCost.resCostText.text = weaponConf.weapon.resCostList.FirstOrDefault(_res => _res.simResType == roleCardResCost.simResType).resNum.ToString();
            }
            else
            {
                // A new badge is placed under the dropdown's child "信息"/"花费", and its scale is
                // reset to 1 after re-parenting.
                var _resCostGo = GameObject.Instantiate(ResNumGo);
                _resCostGo.transform.SetParent(dropdown.transform.Find("信息").Find("花费"));
                _resCostGo.transform.localScale = new Vector3(1, 1, 1);


                var roleCardResCost = new RoleCardResCostGo(weaponConf.weapon.resCostList[i].simResType, _resCostGo, _resCostGo.transform.Find("花费数值").GetComponent<TMP_Text>());
                roleCardResCost.resCostText.text= weaponConf.weapon.resCostList.FirstOrDefault(_res => _res.simResType == roleCardResCost.simResType).resNum.ToString();
                roleCardResCost.resCostGo.transform.Find("图标").GetComponent<Image>().sprite = ResMgr.Instance.simResTypeConf.simResTypeList.FirstOrDefault(_res => _res.resType == weaponConf.weapon.resCostList[i].simResType).img;
                // Cached so that switching weapons later reuses this badge for the same resource
                // type.
                roleCardResCostGoList.Add(roleCardResCost);
            }

        }
    }

    /// <summary>
    /// Rebuilds both team lists from scratch by tag. A tagged object counts only if it has a RoleCo
    /// whose isPlaced is true.
    /// </summary>
    public void GetTeamMember()
    {
        team1.teamName = "team1";
        team2.teamName = "team2";
        team1.teamRoleList = new List<GameObject>();

        foreach (var role in GameObject.FindGameObjectsWithTag("team1"))
        {
            var roleCo = role.GetComponent<RoleCo>();

            if (roleCo != null)
            {
                if (roleCo.isPlaced)
                {
                    team1.teamRoleList.Add(role);
                }
            }
        }

        team2.teamRoleList = new List<GameObject>();

        foreach (var role in GameObject.FindGameObjectsWithTag("team2"))
        {
            var roleCo = role.GetComponent<RoleCo>();

            if (roleCo != null)
            {
                if (roleCo.isPlaced)
                {
                    team2.teamRoleList.Add(role);
                }
            }
        }

    }


    /// <summary>
    /// Spawns the level's starting units: one instance per grid position listed in each
    /// initRoleConf entry, all tagged team1. An entry whose prefab lookup returns null is skipped.
    /// </summary>
    public void InitRole()
    {
        for (int i = 0; i < EnemyMgr.Instance.levelConf.initRoleConf.Count; i++)
        {
            for (var j = 0; j < EnemyMgr.Instance.levelConf.initRoleConf[i].gridPosList.Count; j++)
            {
                var rolePrefab = GameResMgr.Instance.RolePrefabList(EnemyMgr.Instance.levelConf.initRoleConf[i].roleAbConf.roleName);
                if (rolePrefab != null)
                {
                    var finRole = GameObject.Instantiate(rolePrefab, GridMgr.instance.GetGridByGridPos(EnemyMgr.Instance.levelConf.initRoleConf[i].gridPosList[j]).pos, Quaternion.identity, GameMgr.instance.roleGo.transform);
                    finRole.GetComponent<RoleAbCo>().roleAbConf = EnemyMgr.Instance.levelConf.initRoleConf[i].roleAbConf;
                    finRole.name = rolePrefab.name;
                    finRole.tag = "team1";

                    // Setup is finished by the same coroutine that player placement uses, so
                    // starting units snap to cells, link to platforms and get Init the same way.
                    StartCoroutine(StartPlaceRoleFinIE(finRole, GridMgr.instance.GetGridByGridPos(EnemyMgr.Instance.levelConf.initRoleConf[i].gridPosList[j]).pos));
                }
            }


        }
    }

    /// <summary>
    /// Ignored unless a game is running. Any building placement in progress is cancelled first, so
    /// only one preview exists at a time.
    /// </summary>
    public void StartPlaceRole()
    {
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGameEnd)
        {
            if (SimBuildMgr.Instance)
            {
                if (SimBuildMgr.Instance.isbuilding)
                {
                    SimBuildMgr.Instance._buildConf = null;
                    SimBuildMgr.Instance.isbuilding = false;
                    Destroy(SimBuildMgr.Instance._build);
                }
            }
            // Short-circuit order matters: _role is read only when isPlacing is true. Choosing the
            // same unit again keeps the current preview, while a different unit replaces it.
            if (!isPlacing || _role.GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName != _roleAbConf.roleName)
            {
                if (isPlacing)
                {
                    Destroy(_role);
                }


                StartCoroutine(StartPlaceRoleIE());

            }
        }


    }

    /// <summary>
    /// Contains no yield before its end, so all of its work happens synchronously inside the
    /// StartCoroutine call.
    /// </summary>
    IEnumerator StartPlaceRoleIE()
    {
        placeRole = GameResMgr.Instance.RolePrefabList(_roleAbConf.roleName);
        if (placeRole != null)
        {
            // The preview is spawned at the unit container's position; JudgePlaceRole moves it to
            // the pointer on the next frame.
            _role = Instantiate(placeRole, GameMgr.instance.roleGo.transform.position, Quaternion.identity, GameMgr.instance.roleGo.transform);

            _role.GetComponent<RoleAbCo>().roleAbConf = _roleAbConf;
            _role.GetComponent<RoleAbCo>().shouldSetRoleAb = shouldSetRoleAb;
            _role.GetComponent<RoleAbCo>().roleAb = _roleAb;
            _role.GetComponent<RoleCo>().isPlace = true;
            _role.name = placeRole.name;
            _role.tag = team;
            isPlacing = true;

            weaponEquipHat = true;
            weaponEquipHand1 = true;

            if (freePlace)
            {
                weaponEquipHat = false;
                weaponEquipHand1 = false;
            }

            // Each gear slot is equipped only if every one of its costs, added to the unit's (and
            // the hat's, for the hand slot) of the same type, is covered by current stock. This
            // check runs once when placing starts; PlaceRole charges using these flags without
            // checking again.
            float CostOf(List<SimRes> costs, SimResType type) => costs.Where(_res => _res.simResType == type).Sum(_res => _res.resNum);
            if (weaponConfHat != null)
            {
                for (int i = 0; i < weaponConfHat.weapon.resCostList.Count; i++)
                {
                    if (weaponConfHat.weapon.resCostList[i].resNum + CostOf(_roleAbConf.resCostList, weaponConfHat.weapon.resCostList[i].simResType) > ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == weaponConfHat.weapon.resCostList[i].simResType).resNum)
                    {
                        weaponEquipHat = false;
                    }
                }
            }

            if (weaponConfHand1 != null)
            {
                for (int i = 0; i < weaponConfHand1.weapon.resCostList.Count; i++)
                {
                    // Example: with 10 gold in stock, a unit costing 4, an equipped hat costing 3
                    // and a hand weapon costing 4, the total is 4+4+3=11, which is more than 10,
                    // so only the hand slot is dropped.
                    if (weaponConfHand1.weapon.resCostList[i].resNum + CostOf(_roleAbConf.resCostList, weaponConfHand1.weapon.resCostList[i].simResType)
                        + (weaponEquipHat && weaponConfHat != null ? CostOf(weaponConfHat.weapon.resCostList, weaponConfHand1.weapon.resCostList[i].simResType) : 0) > ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == weaponConfHand1.weapon.resCostList[i].simResType).resNum)
                    {
                        weaponEquipHand1 = false;
                    }
                }
            }



            if (weaponEquipHat)
            {
                _role.GetComponent<RoleCo>().roleWeaponCo.EquipWeapon(weaponConfHat);
            }

            if (weaponEquipHand1)
            {
                _role.GetComponent<RoleCo>().roleWeaponCo.EquipWeapon(weaponConfHand1);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Per-frame preview check. It cancels placement once stock can no longer cover the unit
    /// (unless freePlace), moves the preview to the pointer, recomputes which cells are covered,
    /// applies the mode rule, then paints those cells green or red.
    /// </summary>
    public void JudgePlaceRole()
    {
        if (!JudgeCanPlace(_roleAbConf) && !freePlace)
        {

            CancelPlace();
        }

        // Reset before JudgePlaceRoleByGrid, which can only set the flag to false.
        canPlace = true;

        for (int i = 0; i < gridList.Count; i++)
        {
            gridList[i].gridGo.GetComponent<GridCo>().redBottom.SetActive(false);
            gridList[i].gridGo.GetComponent<GridCo>().greenBottom.SetActive(false);
        }
        gridList = new List<Grid>();
        var _hitpos = GameMgr.instance.GetHitPos1();
        _role.transform.position = new Vector3(_hitpos.x, _hitpos.y, 0);

        (canPlace, gridList) = JudgePlaceRoleByGrid(_role, _hitpos);
        // The first covered cell decides the side rule; with no covered cell, the raw pointer x is
        // used.
        var xOrigin = gridList.Count > 0 ? gridList[0].pos.x : _hitpos.x;

        if (GameMgr.instance.gameModeList.Contains(GameMode.我是僵尸))
        {
            // In 我是僵尸 mode, units may go only past the midpoint between the first and last column.
            // Example: columns at x=0 and x=8 give a midpoint of 4, so x=4 is rejected and x=5 is
            // allowed.
            if(xOrigin <= (GridMgr.instance.firstColumnGridList[0].pos.x + GridMgr.instance.lastColumnGridList[0].pos.x) / 2)
            {
                canPlace = false;
            }
        }

        if (canPlace)
        {
            for (int i = 0; i < gridList.Count; i++)
            {
                gridList[i].gridGo.GetComponent<GridCo>().redBottom.SetActive(false);
                gridList[i].gridGo.GetComponent<GridCo>().greenBottom.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < gridList.Count; i++)
            {
                gridList[i].gridGo.GetComponent<GridCo>().redBottom.SetActive(true);
                gridList[i].gridGo.GetComponent<GridCo>().greenBottom.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Collects the cells under the unit: the single cell at pos when the unit has no bottom
    /// markers, otherwise the cell under each marker. It returns the shared canPlace field, lowered
    /// to false for any missing cell and, for units that occupy a cell, for an occupied cell, an
    /// unsuitable platform or a cell type not in gridTypeList.
    /// </summary>
    public (bool, List<Grid>) JudgePlaceRoleByGrid(GameObject role_temp, Vector3 pos)
    {
        var gridList = new List<Grid>();

        if (role_temp.GetComponent<RoleCo>().roleMoveCo.bottomPos.Count == 0)
        {

            var _grid = GridMgr.instance.GetGridByPos(pos);

            if (_grid != null)
            {
                gridList.Add(_grid);

                if (_role.GetComponent<RoleCo>().roleAbCo.roleAbConf.placeGrid)
                {
                    if (_grid.haveRole)
                    {
                        canPlace = false;
                    }

                    // A cell holding a platform unit accepts the new unit only when the platform
                    // is alive and unoccupied, the new unit is not itself a platform, and the new
                    // unit allows the platform's gridPlaneType.
                    if (_grid.planeRole != null)
                    {
                        if (_grid.planeRole.GetComponent<RoleCo>().roleAbCo.isDead || _grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane != null || role_temp.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台) || !role_temp.GetComponent<RoleCo>().roleAbCo.roleAbConf.gridTypeList.Contains(_grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleAbConf.gridPlaneType))
                        {
                            canPlace = false;
                        }
                    }
                    else if (!role_temp.GetComponent<RoleCo>().roleAbCo.roleAbConf.gridTypeList.Contains(_grid.gridConf.gridType))
                    {
                        canPlace = false;
                    }

                }

            }
            else
            {
                canPlace = false;
            }

        }
        else
        {
            // Multi-cell units check every marker, and any single failing marker rejects the whole
            // placement.
            for (int i = 0; i < role_temp.GetComponent<RoleCo>().roleMoveCo.bottomPos.Count; i++)
            {
                var _grid = GridMgr.instance.GetGridByPos(role_temp.GetComponent<RoleCo>().roleMoveCo.bottomPos[i].transform.position);

                if (_grid != null)
                {
                    gridList.Add(_grid);

                    if (role_temp.GetComponent<RoleCo>().roleAbCo.roleAbConf.placeGrid)
                    {
                        if (_grid.haveRole)
                        {
                            canPlace = false;
                        }

                        if (_grid.planeRole != null)
                        {
                            if (_grid.planeRole.GetComponent<RoleCo>().roleAbCo.isDead || _grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane != null || role_temp.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台) || !role_temp.GetComponent<RoleCo>().roleAbCo.roleAbConf.gridTypeList.Contains(_grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleAbConf.gridPlaneType))
                            {
                                canPlace = false;
                            }
                        }
                        else if (!role_temp.GetComponent<RoleCo>().roleAbCo.roleAbConf.gridTypeList.Contains(_grid.gridConf.gridType))
                        {
                            canPlace = false;
                        }

                    }

                }
                else
                {
                    canPlace = false;
                }

            }
        }


        return (canPlace, gridList);

    }

    /// <summary>
    /// Commits placement. It re-runs the check so the decision matches the current pointer
    /// position, finishes the unit, clears the highlight, charges the unit cost and then the cost
    /// of each equipped gear slot, and restarts the card cooldown. A failed check cancels instead.
    /// </summary>
    public void PlaceRole()
    {
        JudgePlaceRole();
        if (canPlace)
        {
            var hitpos = GameMgr.instance.GetHitPos1();
            // _role is passed by value here, so the coroutine still finishes this unit after the
            // field is later reused for another one.
            StartCoroutine(StartPlaceRoleFinIE(_role, hitpos));

            isPlacing = false;
            for (int i = 0; i < gridList.Count; i++)
            {
                gridList[i].gridGo.GetComponent<GridCo>().redBottom.SetActive(false);
                gridList[i].gridGo.GetComponent<GridCo>().greenBottom.SetActive(false);
            }
            gridList = new List<Grid>();


            //sim
            if (!freePlace)
            {
                // Charging does not re-check stock here; it relies on JudgePlaceRole's cost check
                // and the gear flags set in StartPlaceRoleIE.
                for (int i = 0; i < _roleAbConf.resCostList.Count; i++)
                {
                    ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == _roleAbConf.resCostList[i].simResType).resNum -= _roleAbConf.resCostList[i].resNum;
                }

                if (weaponEquipHat && weaponConfHat != null)
                {
                    for (int i = 0; i < weaponConfHat.weapon.resCostList.Count; i++)
                    {
                        ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == weaponConfHat.weapon.resCostList[i].simResType).resNum -= weaponConfHat.weapon.resCostList[i].resNum;
                    }
                }

                if (weaponEquipHand1 && weaponConfHand1 != null)
                {
                    for (int i = 0; i < weaponConfHand1.weapon.resCostList.Count; i++)
                    {
                        ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == weaponConfHand1.weapon.resCostList[i].simResType).resNum -= weaponConfHand1.weapon.resCostList[i].resNum;
                    }
                }

            }


            // The cooldown is restarted only when the source card has a RoleCardCo, and it is
            // taken from that card's own cardCD.
            if (_roleCard.GetComponent<RoleCardCo>())
            {
                _roleCard.GetComponent<CardCo>().cd = _roleCard.GetComponent<RoleCardCo>().roleAbConf.cardCD;
            }

            //sim
            GameMgr.instance.JudgeGamePause();
        }
        else
        {
            CancelPlace();
        }
    }

    /// <summary>
    /// Finishes a unit after waiting one frame: it snaps the unit to its cell or cells, links it to
    /// a live, unoccupied platform beneath it unless the unit is itself a platform, then calls
    /// RoleCo.Init and plays the placement sound.
    /// </summary>
    IEnumerator StartPlaceRoleFinIE(GameObject role_temp, Vector3 pos)
    {
        if (role_temp != null)
        {
            // A null unit skips everything, including the wait.
            yield return null;
            if (role_temp.GetComponent<RoleCo>().roleMoveCo.bottomPos.Count == 0)
            {
                var _grid = GridMgr.instance.GetGridByPos(pos);

                role_temp.transform.position = _grid.pos;
                if (_grid.planeRole != null)
                {
                    if (!_grid.planeRole.GetComponent<RoleCo>().roleAbCo.isDead && _grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane == null && !role_temp.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台))
                    {
                        role_temp.GetComponent<RoleCo>().roleAbCo.planeUnderRole = _grid.planeRole;
                        _grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane = role_temp;
                    }
                }

            }
            else
            {
                var xyz = Vector3.zero;
                for (int i = 0; i < role_temp.GetComponent<RoleCo>().roleMoveCo.bottomPos.Count; i++)
                {
                    var _grid = GridMgr.instance.GetGridByPos(role_temp.GetComponent<RoleCo>().roleMoveCo.bottomPos[i].transform.position);
                    xyz += _grid.pos;

                    if (_grid.planeRole != null)
                    {
                        if (!_grid.planeRole.GetComponent<RoleCo>().roleAbCo.isDead && _grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane == null && !role_temp.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台))
                        {
                            role_temp.GetComponent<RoleCo>().roleAbCo.planeUnderRole = _grid.planeRole;
                            _grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane = role_temp;
                        }
                    }

                }
                // Multi-cell units sit at the average of their cells' centres. Example: markers
                // over cells at x=2 and x=3 give x=2.5.
                role_temp.transform.position = xyz / role_temp.GetComponent<RoleCo>().roleMoveCo.bottomPos.Count;
            }

            role_temp.GetComponent<RoleCo>().Init();

            AudioMgr.Instance.PlayAudio(AudioType.放置角色);
        }



    }

    /// <summary>
    /// Destroys the preview, clears the selected card, stops placing and removes any cell
    /// highlight, which returns the manager to its idle state.
    /// </summary>
    public void CancelPlace()
    {
        Destroy(_role);
        _roleAbConf = null;
        isPlacing = false;
        for (int i = 0; i < gridList.Count; i++)
        {
            gridList[i].gridGo.GetComponent<GridCo>().redBottom.SetActive(false);
            gridList[i].gridGo.GetComponent<GridCo>().greenBottom.SetActive(false);
        }
        gridList = new List<Grid>();
    }


    /// <summary>
    /// Returns false if any single cost exceeds stock. A cost equal to stock passes (5 against 5 is
    /// allowed), and an empty cost list always passes.
    /// </summary>
    public bool JudgeCanPlace(RoleAbConf roleAbConf)
    {
        bool canPlace = true;


        for (int i = 0; i < roleAbConf.resCostList.Count; i++)
        {
            if (roleAbConf.resCostList[i].resNum > ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == roleAbConf.resCostList[i].simResType).resNum)
            {
                canPlace = false;
            }
        }

        return canPlace;
    }

    /// <summary>
    /// Victory applies only outside 我是僵尸 mode: all waves have ended and team2 has no placed units.
    /// Setting isGameEnd stops Update, so the reward cards and saves happen once per win.
    /// </summary>
    public void JudgeSuccess()
    {
        if (!GameMgr.instance.gameModeList.Contains(GameMode.我是僵尸))
        {
            if (EnemyMgr.Instance.waveEnd && team2.teamRoleList.Count == 0)
            {
                //胜利
                GameMgr.instance.isGameEnd = true;
                successUI.SetActive(true);


                //金币
                var _reward_coin = Instantiate(simpleCard, rewardCardGrid.transform);
                _reward_coin.GetComponent<SimpleCardCo>().Img.sprite = GameMgr.instance.coinImg;
                _reward_coin.GetComponent<SimpleCardCo>().nameText.text = EnemyMgr.Instance.levelConf.levelRewardCoin.ToString();

                //角色
                for (var i = 0; i < EnemyMgr.Instance.levelConf.levelRewardRole.Count; i++)
                {
                    var _reward_role = Instantiate(simpleCard, rewardCardGrid.transform);
                    _reward_role.GetComponent<SimpleCardCo>().Img.sprite = EnemyMgr.Instance.levelConf.levelRewardRole[i].roleImg;
                    _reward_role.GetComponent<SimpleCardCo>().nameText.text = EnemyMgr.Instance.levelConf.levelRewardRole[i].roleName;
                }

                //建筑
                for (var i = 0; i < EnemyMgr.Instance.levelConf.levelRewardSimBuild.Count; i++)
                {
                    var _reward_simbuild = Instantiate(simpleCard, rewardCardGrid.transform);
                    _reward_simbuild.GetComponent<SimpleCardCo>().Img.sprite = EnemyMgr.Instance.levelConf.levelRewardSimBuild[i].buildImg;
                    _reward_simbuild.GetComponent<SimpleCardCo>().nameText.text = EnemyMgr.Instance.levelConf.levelRewardSimBuild[i].simBuild.buildName;
                }

                //员工
                for (var i = 0; i < EnemyMgr.Instance.levelConf.levelRewardSimRole.Count; i++)
                {
                    var _reward_worker = Instantiate(simpleCard, rewardCardGrid.transform);
                    _reward_worker.GetComponent<SimpleCardCo>().Img.sprite = EnemyMgr.Instance.levelConf.levelRewardSimRole[i].simRoleAb.roleImg;
                    _reward_worker.GetComponent<SimpleCardCo>().nameText.text = EnemyMgr.Instance.levelConf.levelRewardSimRole[i].simRoleAb.roleName;
                }

                //保存数据

                //奖励类型
                if (!DataSaveMgr.Instance.playerData.finishedLevelIdList.Contains(EnemyMgr.Instance.levelConf.levelId))
                {
                    //给金钱
                    DataSaveMgr.Instance.AddPlayerCoin(EnemyMgr.Instance.levelConf.levelRewardCoin);
                }




                //玩家
                DataSaveMgr.Instance.AddPlayerRole(EnemyMgr.Instance.levelConf.levelRewardRole);


                //玩家
                DataSaveMgr.Instance.AddPlayerBuild(EnemyMgr.Instance.levelConf.levelRewardSimBuild);


                //玩家
                DataSaveMgr.Instance.AddPlayerWorker(EnemyMgr.Instance.levelConf.levelRewardSimRole);



                //玩家
                DataSaveMgr.Instance.AddPlayerFinishedLevel(new List<int>() { EnemyMgr.Instance.levelConf.levelId });


                //玩家
                DataSaveMgr.Instance.AddPlayerUnlockLevel(EnemyMgr.Instance.levelConf.unlockLevelIdList);
            }
        }

    }

    /// <summary>
    /// Takes an object from the pool, parents it under tempGo at _pos, and returns it to the pool
    /// after time seconds instead of destroying it.
    /// </summary>
    public void GenGoAndLaterDestroy(GameObject go, Vector3 _pos, float time)
    {
        var _go = PoolMgr.Instance.GetObj(go);
        _go.transform.SetParent(GameMgr.instance.tempGo.transform);
        _go.transform.position = _pos;
        StartCoroutine(ToolMgr.Instance.RunActionIESecond(time, () =>
        {
            PoolMgr.Instance.Pushobj(_go);
        }));
    }
}

/// <summary>
/// Name and current placed members of one side, refilled by GetTeamMember every frame during play.
/// </summary>
[Serializable]
public class Team
{
    [SerializeField]
    public string teamName;
    [SerializeField]
    public List<GameObject> teamRoleList;
}
