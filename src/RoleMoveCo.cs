/*
 * Moves and targets one unit on a tile grid. Each frame, once the unit is placed, it updates
 * sprite masking from the tile type and eases the unit's height onto its tiles. While a game is
 * running, it also refreshes the occupied tiles, picks an aim through the skill component and
 * walks the unit until the aim is within its shortest usable skill range. The object's tag decides
 * the side: "team1" walks and faces right, "team2" left, and the tag fills friendTeam and
 * enemyTeam for the target searches, which all filter candidates through JudgeBool. ForceMoveTime
 * moves a unit over time and clears forceMoving, which otherwise stops ChangeRolePos from setting
 * the height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

public class RoleMoveCo : MonoBehaviour
{
    public RoleCo roleCo;
    /// <summary>
    /// Passed with -1 to roleSkillCo.SkillAimFind on every running frame to choose aim.
    /// </summary>
    public List<SkillAimDisType> skillAimDisTypeList;
    /// <summary>
    /// Anchor objects that GetGridList maps to tiles, one tile per anchor, so a unit can occupy
    /// several tiles; when empty, the unit's own position is used.
    /// </summary>
    public List<GameObject> bottomPos;
    /// <summary>
    /// Tile directly under transform.position, possibly null; it drives the height and masking
    /// logic.
    /// </summary>
    public Grid grid;
    /// <summary>
    /// First occupied tile, or the nearest tile when there is none or its object is missing.
    /// </summary>
    public Grid lastGrid;
    public List<Grid> gridList;

    /// <summary>
    /// Target chosen on each running frame; null means no target, so NPCMove1 keeps walking.
    /// </summary>
    public GameObject aim;
    public float roleMoveRandomPos;
    public Team friendTeam;
    public Team enemyTeam;

    //防止角色在靠的很近的情况下，无间隙的抖动，设置最小移动距离
    public float moveMinDis;
    private float speed_random;

    /// <summary>
    /// While true, ChangeRolePos skips height easing but still updates masking; ForceMoveTime
    /// clears it when it finishes.
    /// </summary>
    public bool forceMoving;

    /// <summary>
    /// Written by GridChangeMaskInteraction; 水中 slows NPCMove1 to 80% speed.
    /// </summary>
    public RoleMoveStatus roleMoveStatus;

    /// <summary>
    /// Body parts that keep their material when the unit is masked inside a 水池 tile.
    /// </summary>
    public List<GameObject> bodyAlwaysNormalList;
    public Material normalMaterial;
    public Material insideMaterial;
    public Material outsideMaterial;
    /// <summary>
    /// Random offset in [-0.15, 0], so units on the same tile sit at slightly different heights
    /// instead of overlapping exactly.
    /// </summary>
    void Start()
    {
        roleMoveRandomPos = Random.Range(-0.15f, 0f);
    }

    void Update()
    {
        // Masking and height easing run whenever the unit is placed, even while paused or after
        // the game ends, using the tiles from the previous GetGridList call.
        if (roleCo.isPlaced)
        {
            ChangeRolePos();
        }
        if (gameObject && GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd && roleCo.isPlaced)
        {
            GetGridList();
        }
        // Dead or unplaced units neither retarget nor move; aim is refreshed before Move so
        // NPCMove1 measures the distance to this frame's target.
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd && !roleCo.roleAbCo.isDead && roleCo.isPlaced
        && !roleCo.roleAbCo.isDead)
        {
            aim = roleCo.roleSkillCo.SkillAimFind(skillAimDisTypeList, -1);
            Move();
        }
        // Team references are refreshed after targeting, so searches made earlier in this frame
        // use the values set on the previous frame.
        FriendEnemyTeam();

        FaceToEnemy();
    }


    /// <summary>
    /// Registers the unit on every tile it covers, and only when its config has placeGrid. Ordinary
    /// units set haveRole on the tile; units with RoleSpecialType.平台 become the tile's planeRole
    /// instead. placeRoleList is changed under the tile's listLock and checked first, so repeated
    /// Init calls add no duplicates.
    /// </summary>
    public void Init()
    {
        GetGridList();
        if (roleCo.roleAbCo.roleAbConf.placeGrid)
        {
            for (int i = 0; i < gridList.Count; i++)
            {
                if (!roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台))
                {
                    gridList[i].haveRole = true;
                }
                else
                {
                    gridList[i].planeRole = gameObject;
                }

                lock (gridList[i].listLock)
                {
                    if (!gridList[i].placeRoleList.Contains(gameObject))
                    {
                        gridList[i].placeRoleList.Add(gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds gridList from the bottomPos anchors, skipping anchors that map to no tile; with no
    /// anchors, it uses the unit's own position, and that tile must have a config. grid is re-read
    /// from transform.position at the end of each call and may be null.
    /// </summary>
    public void GetGridList()
    {
        if (bottomPos.Count > 0)
        {
            List<Grid> _grids = new();
            for (int i = 0; i < bottomPos.Count; i++)
            {
                Grid _grid = GridMgr.instance.GetGridByPos(bottomPos[i].transform.position);
                if (_grid != null)
                    _grids.Add(_grid);
            }
            // The list is replaced only when at least one anchor hit a tile, so a unit briefly off
            // the grid keeps its previous tiles.
            if (_grids.Count > 0)
            {
                gridList = new List<Grid>();
                for (int i = 0; i < _grids.Count; i++)
                {
                    gridList.Add(_grids[i]);
                }
            }
        }
        else
        {
            Grid _grid = GridMgr.instance.GetGridByPos(transform.position);

            if (_grid != null && _grid.gridConf != null)
            {
                gridList = new List<Grid>();
                gridList.Add(_grid);
            }

        }

        if (gridList.Count > 0)
        {
            lastGrid = gridList[0];
        }
        // Also covers a first-listed tile whose object was destroyed.
        if (lastGrid == null || lastGrid.gridGo == null)
        {
            lastGrid = GridMgr.instance.GetNearestGridByPos(transform.position);
        }
        grid = GridMgr.instance.GetGridByPos(transform.position);
    }



    /// <summary>
    /// Any other tag leaves both fields unchanged.
    /// </summary>
    public void FriendEnemyTeam()
    {
        if (tag == "team1")
        {
            friendTeam = FightMgr.Instance.team1;
            enemyTeam = FightMgr.Instance.team2;
        }
        else if (tag == "team2")
        {
            friendTeam = FightMgr.Instance.team2;
            enemyTeam = FightMgr.Instance.team1;
        }
    }
    /// <summary>
    /// Searches the enemy team, measuring from go rather than from this unit.
    /// </summary>
    public GameObject FindNearestAim(GameObject go, SpecialConditions specialConditions)
    {
        return FindNearestAim(enemyTeam.teamRoleList, go, specialConditions);
    }
    /// <summary>
    /// Linear scan that keeps the closest living candidate passing JudgeBool, with distance
    /// measured from go. The strict comparison keeps the earlier entry on ties. Returns null when
    /// no candidate qualifies.
    /// </summary>
    public GameObject FindNearestAim(List<GameObject> team, GameObject go, SpecialConditions specialConditions)
    {
        GameObject nearestAim = null;
        float minDistance = float.MaxValue;
        foreach (var item in team)
        {
            if (item == null || item.GetComponent<RoleCo>().roleAbCo.isDead)
            {
                continue;
            }
            if (!JudgeBool(item, specialConditions))
            {
                continue;
            }


            float distance = Vector3.Distance(go.transform.position, item.transform.position);
            if (distance < minDistance)
            {
                minDistance = distance;
                nearestAim = item;
            }
        }
        return nearestAim;
    }
    /// <summary>
    /// Returns, in list order and unsorted, every living unit of the "friend" or "enemy" side that
    /// passes JudgeBool and lies strictly closer to pos than dis. For example, with dis 2 a unit
    /// exactly 2.0 away is excluded. Any other team string gives an empty list.
    /// </summary>
    public List<GameObject> FindNearestAim(Vector3 pos, string team, float dis, SpecialConditions specialConditions)
    {
        List<GameObject> targets = new List<GameObject>();
        if (team == "friend")
        {
            targets = friendTeam.teamRoleList;
        }
        else if (team == "enemy")
        {
            targets = enemyTeam.teamRoleList;
        }
        if (targets.Count > 0)
        {

            List<GameObject> rolelist = new List<GameObject>();
            foreach (var item in targets)
            {
                if (item == null || item.GetComponent<RoleCo>().roleAbCo.isDead)
                {
                    continue;
                }
                // When this unit has no tiles, every candidate is skipped and the result is empty;
                // candidates without tiles are skipped as well.
                if (gridList.Count == 0)
                {
                    continue;
                }
                if (item.GetComponent<RoleCo>().roleMoveCo.gridList.Count == 0)
                {
                    continue;
                }
                if (!JudgeBool(item, specialConditions))
                {
                    continue;
                }

                if (Vector3.Distance(pos, item.transform.position) < dis)
                {
                    rolelist.Add(item);
                }
            }
            return rolelist;
        }
        else
        {
            return new List<GameObject>();
        }

    }

    /// <summary>
    /// Casts each (start, aim point, length) ray from roleCo.ReturnAppointDirection(index) against
    /// the Role layer. It returns the hit nearest to go that is alive, carries the opposing tag, is
    /// on the grid and passes JudgeBool, or null when no ray finds one. A unit hit by several rays
    /// is simply compared again.
    /// </summary>
    public GameObject FindAppointAim(int index, GameObject go, SpecialConditions specialConditions)
    {
        string team = "";
        if (tag == "team1")
        {
            team = "team2";
        }
        else if (tag == "team2")
        {
            team = "team1";
        }

        Vector3 rayStart = Vector3.zero;
        Vector3 rayAim = Vector3.zero;
        Vector3 direction = Vector3.zero;
        float rayLenth = 0f;

        GameObject nearestAim = null;
        List<(Vector3, Vector3, float)> list = roleCo.ReturnAppointDirection(index); // 定义一个存储 Vector3 元组的列表

        float minDistance = float.MaxValue;
        for (int i = 0; i < list.Count; i++)
        {
            (Vector3, Vector3, float) point = list[i];
            rayStart = point.Item1;
            rayAim = point.Item2;
            rayLenth = point.Item3;
            // Only the direction comes from the aim point; the length comes from Item3. For
            // example, start (0,0,0), aim (3,0,0) and length 5 cast five units along +x, past the
            // aim point.
            direction = (rayAim - rayStart).normalized;

            int layerMask = LayerMask.GetMask("Role");
            // 射线检测
            RaycastHit[] hits = Physics.RaycastAll(rayStart, direction, rayLenth, layerMask);
            if (hits.Length != 0)
            {
                foreach (RaycastHit hit in hits)
                {
                    GameObject _go = hit.collider.gameObject;
                    // The collider's own object must carry RoleCo.
                    if (_go == null || _go.GetComponent<RoleCo>().roleAbCo.isDead)
                    {
                        continue;
                    }
                    if (_go.tag != team)
                    {
                        continue;
                    }
                    if (gridList.Count == 0)
                    {
                        continue;
                    }
                    if (_go.GetComponent<RoleCo>().roleMoveCo.gridList.Count == 0)
                    {
                        continue;
                    }
                    if (!JudgeBool(_go, specialConditions))
                    {
                        continue;
                    }

                    float distance = Vector3.Distance(go.transform.position, _go.transform.position);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        nearestAim = _go;
                    }
                }
            }
        }
        return nearestAim;
    }

    /// <summary>
    /// Rejects targets with a special type the conditions forbid: 飞行 without findFly, 地面 without
    /// findGround, 隐身 without findInvisible, or a 平台 carrying a role without findPlane. A remaining
    /// target must share this unit's row unless findOtherRow is set, and must lie ahead on x unless
    /// find360 is set.
    /// </summary>
    public bool JudgeBool(GameObject target, SpecialConditions specialConditions)
    {
        if (!specialConditions.findFly && target.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.飞行))
        {
            return false;
        }
        if (!specialConditions.findGround && target.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.地面))
        {
            return false;
        }
        if (!specialConditions.findInvisible && target.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.隐身))
        {
            return false;
        }
        if (!specialConditions.findPlane && target.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台)
        && target.GetComponent<RoleCo>().roleAbCo.roleOnPlane != null)
        {
            return false;
        }
        if (specialConditions.findOtherRow || GridMgr.instance.ISGridSameRow(gameObject, target))
        {
            // For example, a team1 unit at x=2 accepts a target at x=5 but rejects one at x=2,
            // because the comparison is strict.
            if (specialConditions.find360 ||
            ((tag == "team1" && transform.position.x < target.transform.position.x) ||
            (tag == "team2" && transform.position.x > target.transform.position.x)))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// No walking happens while roleSkillCo.ChargeSkillingReturnBool() is true; Boss units use
    /// roleCo.BossMove and all others use NPCMove1.
    /// </summary>
    public void Move()
    {
        if (!roleCo.roleSkillCo.ChargeSkillingReturnBool())
        {
            if (roleCo.roleAbCo.roleAbConf.roleTypeList.Contains(RoleTypeType.Boss))
            {
                roleCo.BossMove();
            }
            else
            {
                NPCMove1();
            }
        }
    }

    /// <summary>
    /// The stopping distance is the smallest skillDis among enabled skills, or 1 when none is
    /// enabled. For example, enabled skills at 3 and 1.5 give 1.5, so an aim 1.6 away keeps the
    /// unit walking and one 1.4 away stops it. A speed of 0 always stops the run animation.
    /// </summary>
    public void NPCMove1()
    {
        moveMinDis = float.MaxValue;
        for (int i = roleCo.roleSkillCo.skillList.Count - 1; i >= 0; i--)
        {
            if (!roleCo.roleSkillCo.skillList[i].skillDisable)
            {
                moveMinDis = Mathf.Min(moveMinDis, roleCo.roleSkillCo.skillList[i].skillDis);
            }
        }
        if (moveMinDis == float.MaxValue)
        {
            moveMinDis = 1;
        }

        if (roleCo.roleAbCo.roleAb.speed != 0)
        {
            if (aim == null || (aim != null && Vector3.Distance(transform.position, aim.transform.position) >= moveMinDis))
            {
                float speedRate = 0;
                if (roleMoveStatus == RoleMoveStatus.水中)
                {
                    speedRate = 0.8f;
                }
                else
                {
                    speedRate = 1f;
                }
                // Speed is rolled at ±10% only when the run animation is off, so it stays fixed
                // through one walk; speed 2 gives 1.8 to 2.2 units per second, times 0.8 in water.
                if (!roleCo.anim.GetBool("run"))
                {
                    speed_random = roleCo.roleAbCo.roleAb.speed * Random.Range(0.9f, 1.1f);
                }

                if (tag == "team1")
                {
                    roleCo.anim.SetBool("run", true);
                    // Translate defaults to local space, so the step follows this transform's
                    // rotation.
                    transform.Translate(new Vector2(1, 0) * Time.deltaTime * speed_random * speedRate);
                }
                else if (tag == "team2")
                {
                    roleCo.anim.SetBool("run", true);
                    transform.Translate(new Vector2(-1, 0) * Time.deltaTime * speed_random * speedRate);
                }
            }
            else
            {
                roleCo.anim.SetBool("run", false);
            }
        }
        else
        {
            roleCo.anim.SetBool("run", false);
        }
    }

    /// <summary>
    /// Rotates only roleRole; team2 turns 180 degrees around y to face left, and other tags leave
    /// the rotation unchanged.
    /// </summary>
    public void FaceToEnemy()
    {
        if (tag == "team1")
        {
            roleCo.roleRole.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else if (tag == "team2")
        {
            roleCo.roleRole.transform.localEulerAngles = new Vector3(0, -180, 0);
        }
    }


    /// <summary>
    /// Updates masking, then, unless forceMoving is set, moves the unit toward a target height at 2
    /// units per second while matching roleRole's x. The height is the average y of the occupied
    /// tiles, or grid's y when gridList is empty, and stays 0 when grid or its object is missing.
    /// </summary>
    public void ChangeRolePos()
    {
        GridChangeMaskInteraction();

        if (forceMoving)
        {
            return;
        }

        float posy = 0;
        if (grid != null && grid.gridGo != null)
        {
            if (gridList.Count == 0)
            {
                posy = grid.gridGo.transform.position.y;
            }
            else
            {
                for (int i = 0; i < gridList.Count; i++)
                {
                    if (gridList[i] != null && gridList[i].gridGo != null)
                    {
                        posy += gridList[i].gridGo.transform.position.y;
                    }
                }
                // For example, two tiles at y 1.0 and 1.4 give 1.2.
                posy /= gridList.Count;
            }
        }

        // Platforms and units standing on one use the plain average, with no offset.
        if (roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台))
        {
            Vector3 target = new Vector3(roleCo.roleRole.transform.position.x, posy, 0);
            transform.position = Vector3.MoveTowards(transform.position, target, 2f * Time.deltaTime);
        }
        else if (roleCo.roleAbCo.planeUnderRole != null)
        {
            Vector3 target = new Vector3(roleCo.roleRole.transform.position.x, posy, 0);
            transform.position = Vector3.MoveTowards(transform.position, target, 2f * Time.deltaTime);
        }
        else if (grid != null && grid.gridConf != null && grid.gridConf.gridType == GridType.水池)
        {
            // Flying units over water keep their current height.
            if (roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.飞行))
            {
                return;
            }
            // Units in water sink 0.65 below the tile plus their random offset; for example, posy
            // 1 with offset -0.1 gives 0.25.
            Vector3 target = new Vector3(roleCo.roleRole.transform.position.x, posy - 0.65f + roleMoveRandomPos, 0);
            transform.position = Vector3.MoveTowards(transform.position, target, 2f * Time.deltaTime);
        }
        else if (grid != null && grid.gridConf != null)
        {
            Vector3 target;
            // Grid-placed units sit 0.05 above the tile; the others take their random offset.
            if (roleCo.roleAbCo.roleAbConf.placeGrid)
            {
                target = new Vector3(roleCo.roleRole.transform.position.x, posy + 0.05f, 0);
            }
            else
            {
                target = new Vector3(roleCo.roleRole.transform.position.x, posy + roleMoveRandomPos, 0);
            }
            transform.position = Vector3.MoveTowards(transform.position, target, 2f * Time.deltaTime);
        }
    }

    /// <summary>
    /// A non-flying unit on a 水池 tile is masked and set to 水中, unless it stands on a platform while
    /// not being a 平台 itself; in that case it stays unmasked and 平地. Other configured tiles unmask
    /// and set 飞行 or 平地. Without a tile or tile config, nothing changes.
    /// </summary>
    public void GridChangeMaskInteraction()
    {
        if (grid != null && grid.gridConf != null && grid.gridConf.gridType == GridType.水池 && !roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.飞行))
        {
            if (!roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台) && roleCo.roleAbCo.planeUnderRole != null)
            {
                ChangeMaskInteraction(SpriteMaskInteraction.None);
                roleMoveStatus = RoleMoveStatus.平地;
            }
            else
            {
                ChangeMaskInteraction(SpriteMaskInteraction.VisibleInsideMask);
                roleMoveStatus = RoleMoveStatus.水中;
            }
        }
        else if (grid != null && grid.gridConf != null)
        {
            ChangeMaskInteraction(SpriteMaskInteraction.None);
            if (roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.飞行))
            {
                roleMoveStatus = RoleMoveStatus.飞行;
            }
            else
            {
                roleMoveStatus = RoleMoveStatus.平地;

            }
        }
    }

    /// <summary>
    /// Makes the same decision as the parameterless version, but swaps only go's material and
    /// leaves roleMoveStatus untouched.
    /// </summary>
    public void GridChangeMaskInteraction(Grid _grid, GameObject go)
    {
        if (_grid != null && _grid.gridConf != null && _grid.gridConf.gridType == GridType.水池 && !roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.飞行))
        {
            if (!roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台) && roleCo.roleAbCo.planeUnderRole != null)
            {
                ChangeMaskInteraction(SpriteMaskInteraction.None, go);
            }
            else
            {
                ChangeMaskInteraction(SpriteMaskInteraction.VisibleInsideMask, go);
            }
        }
        else if (_grid != null && _grid.gridConf != null)
        {
            ChangeMaskInteraction(SpriteMaskInteraction.None, go);
        }
    }

    /// <summary>
    /// Requires a direct child named bottom. Masking hides it, masks the skeleton and weapon
    /// renderers and gives the part renderers outsideMaterial, except those in
    /// bodyAlwaysNormalList. Unmasking reverses this and restores normalMaterial on every part,
    /// including the listed ones.
    /// </summary>
    public void ChangeMaskInteraction(SpriteMaskInteraction spriteMaskInteraction)
    {
        GameObject bottom = transform.Find("bottom").gameObject;
        if (spriteMaskInteraction == SpriteMaskInteraction.VisibleInsideMask)
        {
            bottom.SetActive(false);

            roleCo.rolePlayer.GetComponent<Spine.Unity.SkeletonRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            foreach (Transform child in roleCo.rolePlayer.transform)
            {
                if (child.GetComponent<Spine.Unity.SkeletonPartsRenderer>() &&
                    child.GetComponent<MeshRenderer>() &&
                    outsideMaterial && !bodyAlwaysNormalList.Contains(child.gameObject))
                {
                    child.GetComponent<MeshRenderer>().material = outsideMaterial;
                }
            }
            for (int i = 0; i < roleCo.roleWeaponCo.roleWeaponList.Count; i++)
            {
                // Each weapon may carry a skeleton renderer, a sprite renderer or both; null
                // entries are skipped.
                if (roleCo.roleWeaponCo.roleWeaponList[i] && roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().weapon.GetComponent<Spine.Unity.SkeletonRenderer>())
                {
                    roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().weapon.GetComponent<Spine.Unity.SkeletonRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                }
                if (roleCo.roleWeaponCo.roleWeaponList[i] && roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().weapon.GetComponent<SpriteRenderer>())
                {
                    roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().weapon.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                }
            }
        }
        else
        {
            bottom.SetActive(true);

            roleCo.rolePlayer.GetComponent<Spine.Unity.SkeletonRenderer>().maskInteraction = SpriteMaskInteraction.None;
            foreach (Transform child in roleCo.rolePlayer.transform)
            {
                if (child.GetComponent<Spine.Unity.SkeletonPartsRenderer>() &&
                child.GetComponent<MeshRenderer>() && normalMaterial)
                {
                    child.GetComponent<MeshRenderer>().material = normalMaterial;
                }
            }
            for (int i = 0; i < roleCo.roleWeaponCo.roleWeaponList.Count; i++)
            {
                if (roleCo.roleWeaponCo.roleWeaponList[i] && roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().weapon.GetComponent<Spine.Unity.SkeletonRenderer>())
                {
                    roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().weapon.GetComponent<Spine.Unity.SkeletonRenderer>().maskInteraction = SpriteMaskInteraction.None;
                }
                if (roleCo.roleWeaponCo.roleWeaponList[i] && roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().weapon.GetComponent<SpriteRenderer>())
                {
                    roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().weapon.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                }
            }
        }
    }
    /// <summary>
    /// Does nothing when go has no MeshRenderer or the matching material is unassigned.
    /// </summary>
    public void ChangeMaskInteraction(SpriteMaskInteraction spriteMaskInteraction, GameObject go)
    {
        if (spriteMaskInteraction == SpriteMaskInteraction.VisibleInsideMask)
        {
            if (go.GetComponent<MeshRenderer>() &&
                    outsideMaterial)
            {
                go.GetComponent<MeshRenderer>().material = outsideMaterial;
            }
        }
        else
        {
            if (go.GetComponent<MeshRenderer>() && normalMaterial)
            {
                go.GetComponent<MeshRenderer>().material = normalMaterial;
            }
        }
    }

    /// <summary>
    /// Coroutine that lerps go from its start position to target over time seconds, then snaps it
    /// there and clears forceMoving on go's RoleMoveCo. For example, time 0.5 with 0.1 s frames
    /// sets t to 0, 0.2, 0.4, 0.6 and 0.8 before the snap. A time of 0 skips the loop.
    /// </summary>
    public IEnumerator ForceMoveTime(GameObject go, Vector3 target, float time)
    {
        float elapsedTime = 0;
        Vector3 startPosition = go.transform.position;
        while (elapsedTime < time && !GameMgr.instance.isGamePaused && go)
        {
            // 计算当前时间在插值过程中的进度

            float t = elapsedTime / time;

            // 使用Lerp方法平滑移动
            go.transform.position = Vector3.Lerp(startPosition, target, t);

            yield return null;
            elapsedTime += Time.deltaTime;
        }
        // This also runs after a pause ends the loop early, so the object jumps straight to
        // target.
        if (go)
        {
            go.transform.position = target;
            if (go.GetComponent<RoleCo>())
            {
                go.GetComponent<RoleCo>().roleMoveCo.forceMoving = false;
            }
        }
    }
}

/// <summary>
/// Filter flags read by JudgeBool; all false excludes 飞行, 地面, 隐身 and occupied 平台 targets and limits
/// the search to the same row, ahead.
/// </summary>
[System.Serializable]
public class SpecialConditions
{
    public bool find360;
    public bool findOtherRow;
    public bool findFly;
    public bool findGround;
    public bool findInvisible;
    public bool findPlane;
}
