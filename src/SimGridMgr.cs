/*
 * Builds a lookup of map cells from a scene hierarchy of row objects and their child cells, then
 * finds cells by world position, grid position or row. Start runs GetGrid once. GetGrid enables
 * one of two grid roots depending on the game mode, takes the lowest-left row as origin and gives
 * each cell a grid coordinate of half its offset from that origin. Each cell becomes a SimGrid
 * that its SimGridCo points back to, and every lookup scans GridList in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SimGridMgr : MonoBehaviour
{
    public static SimGridMgr instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        GetGrid();
    }
    private List<GameObject> gridRowList = new List<GameObject>();
    public GameObject GridGo;
    public GameObject GridGo2;
    public List<SimGrid> GridList = new List<SimGrid>();
    void GetGrid()
    {
        GameObject gridToCheck = null;
        // Only one root stays active, and gridToCheck is the root whose children are read below.
        if (GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图))
        {
            gridToCheck = GridGo2;
            GridGo.SetActive(false);
            GridGo2.SetActive(true);
        }
        else
        {
            gridToCheck = GridGo;
            GridGo.SetActive(true);
            GridGo2.SetActive(false);
        }
        
        gridRowList = new List<GameObject>();
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        Vector3 minPos = new Vector3(minX, minY, 0);
        for (int i = 0; i < gridToCheck.transform.childCount; i++)
        {
            gridRowList.Add(gridToCheck.transform.GetChild(i).gameObject);
            float tempX = gridToCheck.transform.GetChild(i).position.x;
            float tempY = gridToCheck.transform.GetChild(i).position.y;
            // The origin is the child with the smallest x, with ties broken by the smaller y; for
            // example, rows at (0,4) and (0,2) pick (0,2). With no children, minPos stays at
            // float.MaxValue and no cells are made.
            if (tempX < minX || (tempX == minX && tempY < minY))
            {
                minX = tempX;
                minY = tempY;
                minPos = gridToCheck.transform.GetChild(i).position;
            }
        }
        for (int rowIndex = 0; rowIndex < gridRowList.Count; rowIndex++)
        {
            foreach (Transform child in gridRowList[rowIndex].transform)
            {
                // Offsets are halved into grid units: a cell at (4,6) with origin (0,2) gets
                // gridPos (2,2) and the name "2_2", y first.
                Vector3 offset = new Vector3(child.transform.position.x, child.transform.position.y, 0) - minPos;
                SimGrid simGrid = new SimGrid((offset.y / 2) + "_" + (offset.x / 2), child.gameObject, child.position, new Vector2(offset.x / 2, offset.y / 2), false);
                simGrid.gridGo.GetComponent<SimGridCo>().simGrid = simGrid;
                GridList.Add(simGrid);
            }
        }
    }
    public SimGrid GetGridByPos(Vector3 pos)
    {
        int index = -1;
        for (int i = 0; i < GridList.Count; i++)
        {
            // Takes the first cell within 1 unit on both axes, a square box rather than a circle,
            // and returns null when no cell is that close.
            if (Mathf.Abs(pos.x - GridList[i].pos.x) <= 1 && Mathf.Abs(pos.y - GridList[i].pos.y) <= 1)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            return GridList[index];
        }
        return null;
    }
    public SimGrid GetGridByGridPos(Vector2 pos)
    {
        int index = -1;
        for (int i = 0; i < GridList.Count; i++)
        {
            // Unity's Vector2 == compares approximately, so a float gridPos produced by the
            // halving still matches.
            if (GridList[i].gridPos == pos)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            return GridList[index];
        }
        return null;
    }
    public List<SimGrid> GetGridByRow(int row)
    {
        List<SimGrid> simGridRow = new List<SimGrid>();
        for (int i = 0; i < GridList.Count; i++)
        {
            // Row here means gridPos.y, the halved vertical offset, not the index of a row object;
            // no match gives an empty list.
            if (GridList[i].gridPos.y == row)
            {
                simGridRow.Add(GridList[i]);
            }
        }
        return simGridRow;
    }
}
[Serializable]
public class SimGrid
{
    public SimGrid()
    {
    }

    public SimGrid(string gridName, GameObject gridGo, Vector3 pos, Vector2 gridPos, bool haveBuild)
    {
        this.gridName = gridName;
        this.gridGo = gridGo;
        this.pos = pos;
        this.gridPos = gridPos;
        this.haveBuild = haveBuild;
    }

    public string gridName;
    public GameObject gridGo;
    public Vector3 pos;
    public Vector2 gridPos;
    public bool haveBuild;
}
