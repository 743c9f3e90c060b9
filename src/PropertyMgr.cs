/*
 * Runs placement of a property that removes a role from the grid. StartPlaceProperty drops any
 * building or role placement in progress and spawns a UI copy of the shovel prefab. Update then
 * calls JudgePlaceProperty each frame to move the copy with the pointer and tint the grid under
 * it. Only a grid that already holds a role is valid. PlaceProperty re-checks and removes at most
 * one role there, while CancelPlace just discards the copy; both clear the tints recorded in
 * gridList.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PropertyMgr : MonoBehaviour
{
    public static PropertyMgr Instance;
    /// <summary>
    /// True from the moment the copy is spawned until PlaceProperty succeeds or CancelPlace runs;
    /// it gates the per-frame check.
    /// </summary>
    public bool isPlacing;
    /// <summary>
    /// Result of the latest check. JudgePlaceRoleByGrid only ever clears it, so it must be set true
    /// before each check.
    /// </summary>
    public bool canPlace;

    public GameObject _property;

    public GameObject shovel;


    /// <summary>
    /// Grids tinted by the last check, kept so their markers can be switched off before the next
    /// one.
    /// </summary>
    protected List<Grid> gridList = new List<Grid>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGameEnd)
        {
            if (isPlacing)
            {
                JudgePlaceProperty();
            }
        }
    }

    public void Init()
    {

    }
    public void StartPlaceProperty()
    {
        if (!GameMgr.instance.isGameStarted || GameMgr.instance.isGameEnd) return;
        // Only one kind of placement may be active, so a pending building or role placement is
        // dropped and its preview destroyed first.
        if (SimBuildMgr.Instance && SimBuildMgr.Instance.isbuilding)
        {
            SimBuildMgr.Instance._buildConf = null;
            SimBuildMgr.Instance.isbuilding = false;
            Destroy(SimBuildMgr.Instance._build);
        }
        if (FightMgr.Instance && FightMgr.Instance.isPlacing)
        {
            FightMgr.Instance._roleAbConf = null;
            FightMgr.Instance.isPlacing = false;
            Destroy(FightMgr.Instance._role);
        }

        if (!isPlacing)
        {
            StartCoroutine(StartPlacePropertyIE());
        }
    }
    /// <summary>
    /// 开始放置道具
    /// </summary>
    IEnumerator StartPlacePropertyIE()
    {
        if (shovel == null) yield break;
        _property = GameObject.Instantiate(shovel, GameMgr.instance.tempUIGo.transform.position, Quaternion.identity, GameMgr.instance.tempUIGo.transform);
        _property.name = shovel.name;
        isPlacing = true;
    }

    public void JudgePlaceProperty()
    {
        canPlace = true;

        // Clear last frame's markers before the list is rebuilt, or grids the pointer has left
        // would stay tinted.
        for (int i = 0; i < gridList.Count; i++)
        {
            gridList[i].gridGo.GetComponent<GridCo>().redBottom.SetActive(false);
            gridList[i].gridGo.GetComponent<GridCo>().greenBottom.SetActive(false);
        }
        gridList = new List<Grid>();

        Vector3 pos = GameMgr.instance.GetHitPos1();

        // The copy sits under tempUIGo and follows the raw mouse position in screen coordinates,
        // while the grid is picked from the world hit point.
        _property.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

        (canPlace, gridList) = JudgePlaceRoleByGrid(pos);

        if (gridList.Count > 0)
        {
            pos = gridList[0].pos;
        }

        // Green markers when the grid holds something to remove, red otherwise. With no grid under
        // the pointer the list is empty and nothing is tinted.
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
    /// 判断是否能放置角色
    /// </summary>
    public (bool, List<Grid>) JudgePlaceRoleByGrid(Vector3 pos)
    {
        List<Grid> grids = new List<Grid>();
        // 判断网格
        Grid grid = GridMgr.instance.GetGridByPos(pos);
        if (grid != null)
        {
            grids.Add(grid);
            // Placeable only when the grid already holds something: either haveRole is set or a
            // plane role is present.
            if (!grid.haveRole && grid.planeRole == null)
            {
                canPlace = false;
            }
        }
        else
        {
            // No grid under the point: not placeable, and an empty list is returned.
            canPlace = false;
        }
        return (canPlace, grids);
    }

    public void PlaceProperty()
    {
        JudgePlaceProperty();
        if (canPlace)
        {
            Vector3 pos = GameMgr.instance.GetHitPos1();

            // The removal coroutine destroys the copy and reads the grid at the release point.
            // Clearing isPlacing stops Update from judging again.
            StartCoroutine(StartPlacePropertyFinIE(_property, pos));
            isPlacing = false;
            for (int i = 0; i < gridList.Count; i++)
            {
                gridList[i].gridGo.GetComponent<GridCo>().redBottom.SetActive(false);
                gridList[i].gridGo.GetComponent<GridCo>().greenBottom.SetActive(false);
            }
            gridList = new List<Grid>();

            GameMgr.instance.JudgeGamePause();
        }
        else
        {
            CancelPlace();
        }
    }

    IEnumerator StartPlacePropertyFinIE(GameObject property_temp, Vector3 pos)
    {
        if (property_temp == null) yield break;
        Destroy(_property);

        Grid grid = GridMgr.instance.GetGridByPos(pos);
        if (grid != null)
        {
            // One target per use, in priority order: a living role standing on the plane role,
            // else the living plane role itself, else the first role in placeRoleList.
            if (grid.haveRole || grid.planeRole != null)
            {
                if (grid.planeRole && grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane && (!grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane.GetComponent<RoleCo>().roleAbCo.isDead))
                {
                    grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane.GetComponent<RoleCo>().roleSkillCo.DieDestory();
                    lock (grid.listLock)
                    {
                        if (grid.placeRoleList.Contains(grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane))
                        {
                            grid.placeRoleList.Remove(grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane);
                        }
                    }
                    grid.planeRole.GetComponent<RoleCo>().roleAbCo.roleOnPlane = null;
                }
                else if (grid.planeRole && (!grid.planeRole.GetComponent<RoleCo>().roleAbCo.isDead))
                {
                    grid.planeRole.GetComponent<RoleCo>().roleSkillCo.DieDestory();
                    lock (grid.listLock)
                    {
                        if (grid.placeRoleList.Contains(grid.planeRole))
                        {
                            grid.placeRoleList.Remove(grid.planeRole);
                        }
                    }
                    // Unlink the removed role so later checks no longer see it on the grid.
                    grid.planeRole = null;
                }

                else if (grid.placeRoleList.Count > 0)
                {
                    grid.placeRoleList[0].GetComponent<RoleCo>().roleSkillCo.DieDestory();
                }
            }
        }

        yield return null;
    }

    public void CancelPlace()
    {
        Destroy(_property);
        isPlacing = false;
        for (int i = 0; i < gridList.Count; i++)
        {
            gridList[i].gridGo.GetComponent<GridCo>().redBottom.SetActive(false);
            gridList[i].gridGo.GetComponent<GridCo>().greenBottom.SetActive(false);
        }
        gridList = new List<Grid>();
    }
}
