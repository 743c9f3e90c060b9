/*
 * Builds and queries the board's tiles. On Start, GetGrid walks the rows under GridGo and gives
 * each kept tile a Grid whose config comes from the level, the tile's own GridCo, or a
 * checkerboard default. Each Grid is recorded in GridList and, where it applies, in the first and
 * last column lists. GenGridRedLine then shows one red-line object for the zombie mode. The lookup
 * methods scan GridList linearly, and the row and column helpers compare gridPos, whose x is the
 * column index and y the row index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class GridMgr : MonoBehaviour {
    /// <summary>
    /// Row objects in child order under GridGo; a row's index here becomes gridPos.y of its tiles.
    /// </summary>
    private List<GameObject> gridRowList = new List<GameObject>();
    public static GridMgr instance;
    /// <summary>
    /// Filled row by row, then tile by tile, so list order is row-major; the lookups below return
    /// the first match in this order.
    /// </summary>
    public List<Grid> GridList = new List<Grid>();
    [SerializeField]
    public List<GridConf> gridConfList;

    public GameObject GridGo;
    /// <summary>
    /// Counts every row under GridGo, including rows that GetGrid skips.
    /// </summary>
    public int gridRowNum;
    public List<Grid> firstColumnGridList;
    public List<Grid> lastColumnGridList;
    public GameObject redLineSmall;
    public GameObject redLineLong;
    public GameObject redLineBig;

    void Awake()
    {
        // Each instance that wakes overwrites the static reference.
        instance = this;
    }
    void Start()
    {
        // GetGrid reads GameMgr.instance and EnemyMgr.Instance.levelConf, so both must already be
        // set when this Start runs.
        GetGrid();

        GenGridRedLine();
    }

    void GetGrid()
    {
        gridRowList = new List<GameObject>();
        for (int i = 0; i < GridGo.transform.childCount; i++)
        {
            gridRowList.Add(GridGo.transform.GetChild(i).gameObject);
        }
        gridRowNum = GridGo.transform.childCount;
        for (int i = 0; i < gridRowList.Count; i++)
        {
            //模拟相关地图的格子会自动生成，不需要场景预制
            if ((GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟) || GameMgr.instance.gameModeList.Contains(GameMode.PVZ小地图) || GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图)) && GameMgr.instance.MoreGrid.Contains(gridRowList[i]))
            {
                continue;
            }
            
            // Used only to decide which tile counts as the last column; normally the row's child
            // count.
            int column = gridRowList[i].transform.childCount;
            for (int j = 0; j < gridRowList[i].transform.childCount; j++)
            {
                var go = gridRowList[i].transform.GetChild(j);
                //小地图列有效范围为C2-C11 
                if(GameMgr.instance.gameModeList.Contains(GameMode.PVZ小地图) || GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图))
                {
                    // Fixed at 11 so j == 10 is the last column; tiles with j of 11 or more are
                    // deactivated and never added to GridList.
                    column = 11;
                    if(j >10)
                    {
                        go.gameObject.SetActive(false);
                        continue;//超出范围的不生成网格
                    }
                }
                Grid grid;
                // Config priority is level config, then the tile's preassigned GridCo config, then
                // the checkerboard. Positions are looked up as (column, row), and if several
                // entries list the same position, the first one wins.
                if (EnemyMgr.Instance.levelConf.initGridConf.Any(_grid1 => _grid1.gridPosList.Contains(new Vector2(j, i))))
                {
                    var confGrid1 = EnemyMgr.Instance.levelConf.initGridConf.FirstOrDefault(_grid1 => _grid1.gridPosList.Contains(new Vector2(j, i)));
                    var confGrid = confGrid1.gridConf;
                    //场景预制的格子
                    grid = new Grid(i + "_" + j, go.gameObject, go.position, new Vector2(j, i), confGrid, false, new List<GameObject>(),
                    new List<GameObject>());
                }else if (go.GetComponent<GridCo>().grid.gridConf != null)
                {
                   //导入时，会给格子赋值配置
                    grid = new Grid(i + "_" + j, go.gameObject, go.position, new Vector2(j, i), go.GetComponent<GridCo>().grid.gridConf, false, new List<GameObject>(),
                    new List<GameObject>());
                }
                else if ((i + j) % 2 == 0)
                {
                    //默认格子
                    grid = new Grid(i + "_" + j, go.gameObject, go.position, new Vector2(j, i), gridConfList[0], false, new List<GameObject>(),
                    new List<GameObject>());
                }
                else
                {
                    grid = new Grid(i + "_" + j, go.gameObject, go.position, new Vector2(j, i), gridConfList[1], false, new List<GameObject>(),
                    new List<GameObject>());
                }
                // Every kept tile must carry a GridCo component.
                go.GetComponent<GridCo>().grid = grid;
                // Init runs after the new Grid is assigned, so it sees the final config.
                go.GetComponent<GridCo>().Init();
                GridList.Add(grid);
                if (j == 0)
                {
                    firstColumnGridList.Add(grid);
                }
                // On small maps column is 11, so j == 10 fills this list even though the row may
                // hold more tiles.
                if(j == column -1)
                {
                    lastColumnGridList.Add(grid);
                }
            }
        }
    }
    /// <summary>
    /// 通过世界坐标获取格子数据
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Grid GetGridByPos(Vector3 pos)
    {
        // Returns the first tile within 1 unit on both x and y, ignoring z, not necessarily the
        // closest. For example, for pos.x 2.5, tiles at x 2 and x 3 both match, and the earlier
        // one in GridList wins; with no match it returns null.
        var temIndex = -1;
        for (int i = 0; i < GridList.Count; i++)
        {
            if (Mathf.Abs(pos.x - GridList[i].pos.x) <= 1f && Mathf.Abs(pos.y - GridList[i].pos.y) <= 1f)
            {
                temIndex = i;
                break;
            }
        }

        if (temIndex != -1) {
            return GridList[temIndex];
        }
        return null;
    }
    /// <summary>
    /// 通过网格坐标获取格子数据
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Grid GetGridByGridPos(Vector2 pos)
    {
        var temIndex = -1;
        for (int i = 0; i < GridList.Count; i++)
        {
            // Unity's Vector2 equality allows a tiny tolerance, so near-integer positions still
            // match.
            if (GridList[i].gridPos == pos)
            {
                temIndex = i;
                break;
            }
        }
        if (temIndex != -1)
        {
            return GridList[temIndex];
        }
        return null;
    }
    /// <summary>
    /// 从格子集合中获取与目标物体（pos）距离最近的网格
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Grid GetNearestGridByPos(Vector3 pos)
    {
        // Uses full 3D distance including z. Because of <=, a tie goes to the later tile in
        // GridList, and null is returned only when GridList is empty.
        var temIndex = -1;
        var temDis = float.MaxValue;
        for (int i = 0; i < GridList.Count; i++)
        {
            var temfDis =Vector3.Distance(pos,GridList[i].pos);
            if (temfDis <= temDis)
            {
                temIndex = i;
                temDis = temfDis;
            }
        }
        if (temIndex != -1)
        {
            return GridList[temIndex];
        }
        return null;
    }

    public void GenGridRedLine()
    {
        // Outside the 我是僵尸 mode, all three red lines keep their scene state.
        if(!GameMgr.instance.gameModeList.Contains(GameMode.我是僵尸))
        {
            return;
        }
        // PVZ大地图 is checked first, so it wins if both map modes are present.
        if(GameMgr.instance.gameModeList.Contains(GameMode.PVZ大地图))
        {
            redLineSmall.SetActive(false);
            redLineLong.SetActive(false);
            redLineBig.SetActive(true);
        }
        else if(GameMgr.instance.gameModeList.Contains(GameMode.PVZ小地图))
        {
            redLineSmall.SetActive(true);
            redLineLong.SetActive(false);
            redLineBig.SetActive(false);
        }
        else
        {
            redLineSmall.SetActive(false);
            redLineLong.SetActive(true);
            redLineBig.SetActive(false);
        }
    }

    /// <summary>
    /// 通过行数获取格子集合
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    public List<Grid> GetGridByRow(int row)
    {
        List<Grid> gridList = new List<Grid>();
        for (int i = 0; i < GridList.Count; i++)
        {
            // Compares the float row index with the int argument; the result keeps GridList order
            // and is empty for an unknown row.
            if (GridList[i].gridPos.y == row)
            {
                gridList.Add(GridList[i]);
            }
        }
        return gridList;
    }

    /// <summary>
    /// Each role's tiles come from roleMoveCo.gridList when it is non-empty, otherwise from its
    /// single lastGrid. Both objects must carry a RoleCo. Null entries never match, so a role with
    /// no tiles and a null lastGrid gives false.
    /// </summary>
    public bool ISGridSameRow(GameObject go1,GameObject go2)
    {
        List<Grid> go1gridList =new List<Grid>();
        List<Grid> go2gridList = new List<Grid>();
        if(go1.GetComponent<RoleCo>().roleMoveCo.gridList.Count!=0)
        {
            go1gridList=go1.GetComponent<RoleCo>().roleMoveCo.gridList;
        }else
        {
            go1gridList = new List<Grid>() { go1.GetComponent<RoleCo>().roleMoveCo.lastGrid };
        }
        if(go2.GetComponent<RoleCo>().roleMoveCo.gridList.Count!=0)
        {
            go2gridList = go2.GetComponent<RoleCo>().roleMoveCo.gridList;
        }
        else
        {
            go2gridList = new List<Grid>() { go2.GetComponent<RoleCo>().roleMoveCo.lastGrid };
        }
        foreach(Grid item2 in go2gridList)
        {
            if(go1gridList.Any(item1 =>item1!=null && item2!=null && item1.gridPos.y == item2.gridPos.y))
            {
                return true;
            }
        }
        return false;
    }

    public bool ISGridSameRow(List<Grid> list1, List<Grid> list2)
    {
        // Empty input gives false, and null entries never match.
        if(list1.Count == 0 || list2.Count == 0)
        {
            return false;
        }
        foreach (Grid item2 in list2)
        {
            if (list1.Any(item1 => item1 != null && item2 != null && item1.gridPos.y == item2.gridPos.y))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the smallest row gap between any pair. For example, rows {1, 3} against {4} give 1;
    /// either list empty returns float.MaxValue.
    /// </summary>
    public float GetGridListRowDis(List<Grid> list1, List<Grid> list2)
    {
        var temDis = float.MaxValue;
        for (int i = 0; i < list1.Count; i++)
        {
            for (int j = 0; j < list2.Count; j++)
            {
                var dis = Mathf.Abs(list1[i].gridPos.y- list2[j].gridPos.y);
                temDis = Mathf.Min(temDis, dis);
            }
        }
        return temDis;
    }

    /// <summary>
    /// Same as the row version but on columns. For example, columns {0, 5} against {2} give 2;
    /// either list empty returns float.MaxValue.
    /// </summary>
    public float GetGridListColumnDis(List<Grid> list1, List<Grid> list2)
    {
        var temDis = float.MaxValue;
        for (int i = 0; i < list1.Count; i++)
        {
            for (int j = 0; j < list2.Count; j++)
            {
                var dis = Mathf.Abs(list1[i].gridPos.x - list2[j].gridPos.x);
                temDis = Mathf.Min(temDis, dis);
            }
        }
        return temDis;
    }
}
