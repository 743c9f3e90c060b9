/*
 * Places buildings on the sim grid. At Start it puts every initial building (the active children
 * of SimMgr.BuildGo plus the level's SimInitBuildConf list) on a random free spot. For the player,
 * _buildConf is set first and StartBuild creates a ghost. While isbuilding is set, each Update
 * runs JudgeBuild to move the ghost and colour the cells under it. GenBuild then commits where
 * JudgeBuild last judged, and CancelPlace discards the ghost; outside placement, a left click
 * calls the hit building's OnClick.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;

public class SimBuildMgr : MonoBehaviour
{
    public static SimBuildMgr Instance;
    /// <summary>
    /// True while a ghost from StartBuild follows the pointer; it switches Update between placement
    /// and click handling.
    /// </summary>
    public bool isbuilding;
    /// <summary>
    /// Result of the last JudgeBuild; GenBuild commits only when it is true.
    /// </summary>
    public bool canBuild;
    public SimBuildConf _buildConf;
    /// <summary>
    /// Initial buildings that InitBuild managed to place.
    /// </summary>
    protected List<GameObject> initBuildList;
    public GameObject _build;
    public GameObject _buildCard;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        InitBuild();
    }

    void Update()
    {
        // Only start and end are checked, so placement and clicks keep working while paused.
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGameEnd)
        {
            if (isbuilding)
            {
                JudgeBuild();
            }
            else if(!isbuilding)
            {
                ClickOpenBuild();
            }
        }
    }

    public void InitBuild()
    {
        List<GameObject> tempInitBuildList = new List<GameObject>();
        initBuildList = new List<GameObject>();
        // Active children of BuildGo count as initial buildings; inactive ones are ignored.
        for (int i = 0; i < SimMgr.Instance.BuildGo.transform.childCount; i++)
        {
            if (SimMgr.Instance.BuildGo.transform.GetChild(i).gameObject.activeSelf)
            {
                tempInitBuildList.Add(SimMgr.Instance.BuildGo.transform.GetChild(i).gameObject);
            }
        }
        // The level's initial-building asset is optional; each listed prefab is instantiated under
        // BuildGo with its rotation and prefab name.
        if (EnemyMgr.Instance.levelConf.simInitBuildConf)
        {
            for (int i = 0; i < EnemyMgr.Instance.levelConf.simInitBuildConf.simBuildConfList.Count; i++)
            {
                GameObject simBuildGo = Instantiate(EnemyMgr.Instance.levelConf.simInitBuildConf.simBuildConfList[i].simBuild.buildGo);
                simBuildGo.transform.SetParent(SimMgr.Instance.BuildGo.transform);
                simBuildGo.transform.rotation = SimMgr.Instance.BuildGo.transform.rotation;
                simBuildGo.name = EnemyMgr.Instance.levelConf.simInitBuildConf.simBuildConfList[i].simBuild.buildGo.name;

                tempInitBuildList.Add(simBuildGo);
            }

        }

        for (int i = 0; i < tempInitBuildList.Count; i++)
        {
            int j = 0;
            bool buildColorBool = false;
            SimGrid _simGrid = new SimGrid();
            // j is raised before each try and tested against 10, so up to 11 random cells are
            // tried.
            while (j <= 10 && !buildColorBool)
            {
                j++;
                // Assume this try fits, then clear the flag if the anchor or any neighbour cell is
                // missing or occupied.
                buildColorBool = true;
                _simGrid = SimGridMgr.instance.GridList[Random.Range(0, SimGridMgr.instance.GridList.Count)];
                if (_simGrid == null)
                {
                    buildColorBool = false;
                }
                if (_simGrid != null)
                {
                    if (_simGrid.haveBuild)
                    {
                        buildColorBool = false;
                    }
                }
                for (int k = 0; k < tempInitBuildList[i].GetComponent<SimBuildCo>().simBuildConf.buildNeighbor.Count; k++)
                {
                    // Each neighbour offset is added to the anchor's grid position to find a
                    // covered cell.
                    SimGrid grid = SimGridMgr.instance.GetGridByGridPos(_simGrid.gridPos + tempInitBuildList[i].GetComponent<SimBuildCo>().simBuildConf.buildNeighbor[k]);
                    if (grid == null)
                    {
                        buildColorBool = false;
                    }
                    if (grid != null)
                    {
                        if (grid.haveBuild)
                        {
                            buildColorBool = false;
                        }
                    }
                }
            }
            // A building that found no spot in 11 tries is hidden instead of placed.
            if (buildColorBool)
            {
                // Mark the anchor and each covered neighbour occupied so later buildings in this
                // loop avoid them.
                _simGrid.haveBuild = true;
                Vector3 _distance = Vector3.zero;
                tempInitBuildList[i].GetComponent<SimBuildCo>().simGridList = new List<SimGrid>();
                tempInitBuildList[i].GetComponent<SimBuildCo>().simGridList.Add(_simGrid);
                for (int k = 0; k < tempInitBuildList[i].GetComponent<SimBuildCo>().simBuildConf.buildNeighbor.Count; k++)
                {
                    SimGrid grid = SimGridMgr.instance.GetGridByGridPos(_simGrid.gridPos + tempInitBuildList[i].GetComponent<SimBuildCo>().simBuildConf.buildNeighbor[k]);
                    if (grid != null)
                    {
                        grid.haveBuild = true;
                        tempInitBuildList[i].GetComponent<SimBuildCo>().simGridList.Add(grid);
                    }
                    _distance += new Vector3(tempInitBuildList[i].GetComponent<SimBuildCo>().simBuildConf.buildNeighbor[k].x, tempInitBuildList[i].GetComponent<SimBuildCo>().simBuildConf.buildNeighbor[k].y, 0);
                }
                // The anchor plus twice the mean offset of all covered cells, with the anchor
                // counting as zero. With one neighbour at (1, 0), _distance is (1, 0, 0), times 2
                // over 2 cells, so the building sits one unit right of the anchor.
                tempInitBuildList[i].transform.position = _simGrid.pos + _distance * 2 / (tempInitBuildList[i].GetComponent<SimBuildCo>().simBuildConf.buildNeighbor.Count + 1);
                SimBuild _simBuild = tempInitBuildList[i].GetComponent<SimBuildCo>().simBuildConf.simBuild;
                // A fresh record for this object, with its own yield list, registered with SimMgr
                // below.
                SimBuild simBuild = new SimBuild(_simBuild.buildName, _simBuild.buildType, tempInitBuildList[i], _simBuild.buildHp, _simBuild.isAsset, _simBuild.simBuildReturnResList);
                tempInitBuildList[i].GetComponent<SimBuildCo>().simBuild = simBuild;
                tempInitBuildList[i].GetComponent<SimBuildCo>().isPlaced = true;
                tempInitBuildList[i].GetComponent<SimBuildCo>().GenStart();

                SimMgr.Instance.buildList.Add(simBuild);

                initBuildList.Add(tempInitBuildList[i]);
            }
            else
            {
                tempInitBuildList[i].SetActive(false);
            }
        }
    }

    public void StartBuild()
    {
        // No placement before the game starts or after it ends.
        if (!GameMgr.instance.isGameStarted || GameMgr.instance.isGameEnd)
        {
            return;
        }
        // Abort any fight-side placement in progress so only one placement mode runs at a time.
        if (FightMgr.Instance && FightMgr.Instance.isPlacing)
        {
            FightMgr.Instance._roleAbConf = null;
            FightMgr.Instance.isPlacing = false;
            Destroy(FightMgr.Instance._role);
        }
        // Fade the sim UI out over 0.2 s; GenBuild and CancelPlace reopen it.
        GameObject.Find("Canvas_Sim_UI").GetComponent<CanvasSimUI>().SimMgrUIGo.GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(()=> {});
        // A ghost is made only if none exists or the building name differs, so asking again for
        // the same building keeps the ghost. Names are compared because the ghost's SimBuildCo
        // swaps its conf for a copy in Start.
        if (!isbuilding || _build.GetComponent<SimBuildCo>().simBuildConf.simBuild.buildName != _buildConf.simBuild.buildName)
        {
            if (isbuilding)
            {
                // Replacing one ghost with another destroys the old one.
                Destroy(_build);
            }
            _build = Instantiate(_buildConf.simBuild.buildGo);
            _build.transform.SetParent(SimMgr.Instance.BuildGo.transform);
            _build.transform.rotation = SimMgr.Instance.BuildGo.transform.rotation;
            _build.name = _buildConf.simBuild.buildGo.name;
            isbuilding = true;
        }
    }

    /// <summary>
    /// Cells highlighted for the ghost; kept across frames so JudgeBuild can clear the last frame's
    /// colours and GenBuild can occupy them.
    /// </summary>
    private List<SimGrid> simGridList = new List<SimGrid>();
    public void JudgeBuild()
    {
        // Resources can drop while the ghost is held, so cost is checked every frame and placement
        // is cancelled as soon as it fails.
        if(!JudgeCanPlace(_buildConf))
        {
            CancelPlace();
            return;
        }

        Vector3 mousePos = GameMgr.instance.GetHitPos1();
        SimGrid _simGrid = SimGridMgr.instance.GetGridByPos(mousePos);
        // The ghost follows the pointer freely on z = 0; GenBuild snaps it to the cells.
        _build.transform.position = new Vector3(mousePos.x, mousePos.y, 0);
        canBuild = true;
        // Clear last frame's highlights first, or cells the ghost has left would stay coloured.
        for (int i = 0; i < simGridList.Count; i++)
        {
            simGridList[i].gridGo.GetComponent<SimGridCo>().redBottom.SetActive(false);
            simGridList[i].gridGo.GetComponent<SimGridCo>().greenBottom.SetActive(false);
        }

        simGridList = new List<SimGrid>();

        if (_simGrid != null)
        {
            simGridList.Add(_simGrid);
            if (_simGrid.haveBuild)
            {
                canBuild = false;
            }
            // Each neighbour must exist and be free; a missing neighbour fails the placement and,
            // having no cell, gets no highlight.
            for (int i = 0; i < _buildConf.buildNeighbor.Count; i++)
            {
                SimGrid grid = SimGridMgr.instance.GetGridByGridPos(_simGrid.gridPos + _buildConf.buildNeighbor[i]);
                if (grid != null)
                {
                    simGridList.Add(grid);
                    if (grid.haveBuild)
                    {
                        canBuild = false;
                    }
                }
                else
                {
                    canBuild = false;
                }
            }
        }
        else
        {
            // Pointer off the grid: nothing is highlighted and nothing can be built.
            canBuild = false;
        }
        if (canBuild)
        {
            for (int i = 0; i < simGridList.Count; i++)
            {
                simGridList[i].gridGo.GetComponent<SimGridCo>().redBottom.SetActive(false);
                simGridList[i].gridGo.GetComponent<SimGridCo>().greenBottom.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < simGridList.Count; i++)
            {
                simGridList[i].gridGo.GetComponent<SimGridCo>().redBottom.SetActive(true);
                simGridList[i].gridGo.GetComponent<SimGridCo>().greenBottom.SetActive(false);
            }
        }
    }

    public void GenBuild()
    {
        // Relies on canBuild and simGridList from the last JudgeBuild rather than checking the
        // current pointer again.
        if (canBuild)
        {
            Vector3 mousePos = GameMgr.instance.GetHitPos1();
            SimGrid _simGrid = SimGridMgr.instance.GetGridByPos(mousePos);
            Vector3 _distance = Vector3.zero;
            for (int i = 0; i < simGridList.Count; i++)
            {
                _distance += simGridList[i].pos;
                simGridList[i].haveBuild = true;
                _build.GetComponent<SimBuildCo>().simGridList.Add(simGridList[i]);
            }
            // Centre of all covered cells; canBuild implies the anchor is listed, so the count is
            // at least 1. Cells at (0,0,0) and (2,0,0) put the building at (1,0,0).
            _build.transform.position = _distance / simGridList.Count;

            SimBuild simBuild = new SimBuild(_buildConf.simBuild.buildName, _buildConf.simBuild.buildType, _build, _buildConf.simBuild.buildHp, _buildConf.simBuild.isAsset, _buildConf.simBuild.simBuildReturnResList);
            _build.GetComponent<SimBuildCo>().simBuild = simBuild;
            _build.GetComponent<SimBuildCo>().simBuildConf = _buildConf;
            _build.GetComponent<SimBuildCo>().GenStart();
            _build.GetComponent<SimBuildCo>().isPlaced = true;

            SimMgr.Instance.buildList.Add(simBuild);

            if (isbuilding)
            {
                CanvasUI.Instance.OpenUI(GameObject.Find("Canvas_Sim_UI").GetComponent<CanvasSimUI>().SimMgrUIGo);
            }
            // Clearing isbuilding leaves the placed object in _build, so the next StartBuild makes
            // a new ghost without destroying it.
            isbuilding = false;
            for (int i = 0; i < simGridList.Count; i++)
            {
                simGridList[i].gridGo.GetComponent<SimGridCo>().redBottom.SetActive(false);
                simGridList[i].gridGo.GetComponent<SimGridCo>().greenBottom.SetActive(false);
            }

            simGridList = new List<SimGrid>();

            // Pay each cost from the first ResMgr entry of that type; JudgeBuild has checked every
            // frame that the amounts suffice.
            for (int i = 0; i < _buildConf.resCostList.Count; i++)
            {
                ResMgr.Instance.resList.Where(_res => _res.simResType == _buildConf.resCostList[i].simResType).FirstOrDefault().resNum -= _buildConf.resCostList[i].resNum;
            }
            // Start the card's cooldown with the cardCD of the card's own BuildCardCo
            // configuration.
            _buildCard.GetComponent<CardCo>().cd = _buildCard.GetComponent<BuildCardCo>().simBuildConf.cardCD;
        }
    }

    /// <summary>
    /// Discards the ghost and the chosen building, reopens the sim UI if placement was active, and
    /// clears the highlights.
    /// </summary>
    public void CancelPlace()
    {
        Destroy(_build);
        _buildConf = null;
        if (isbuilding)
        {
            CanvasUI.Instance.OpenUI(GameObject.Find("Canvas_Sim_UI").GetComponent<CanvasSimUI>().SimMgrUIGo);
        }
        isbuilding = false;
        for (int i = 0; i < simGridList.Count; i++)
        {
            simGridList[i].gridGo.GetComponent<SimGridCo>().redBottom.SetActive(false);
            simGridList[i].gridGo.GetComponent<SimGridCo>().greenBottom.SetActive(false);
        }

        simGridList = new List<SimGrid>();
    }

    /// <summary>
    /// True unless some cost exceeds the current amount in the first ResMgr entry of that type. A
    /// cost of 5 with 3 held gives false; an empty cost list gives true.
    /// </summary>
    public bool JudgeCanPlace(SimBuildConf simBuildConf)
    {
        bool canPlace = true;
        for (int i = 0; i < simBuildConf.resCostList.Count; i++)
        {
            if(simBuildConf.resCostList[i].resNum > ResMgr.Instance.resList.Where(_res => _res.simResType == simBuildConf.resCostList[i].simResType).FirstOrDefault().resNum)
            {
                canPlace = false;
            }
        }

        return canPlace;
    }

    public void ClickOpenBuild()
    {
        if (Input.GetMouseButtonDown(0) && !GameMgr.instance.IsPointerOverUIObject())
        {
            // Uses 3D Physics.Raycast, so buildings need 3D colliders to be clicked.
            Ray ray = GameMgr.instance.MainCamera.ScreenPointToRay(Input.mousePosition);//找一个根据屏幕点射出去的射线  
            RaycastHit hit;
            int tilemapLayerNum = LayerMask.NameToLayer("SimBuild");
            // Mask with only the SimBuild layer bit set; the hit must also carry the SimBuild tag.
            int layerMarkTile = 1 << tilemapLayerNum;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMarkTile) && hit.collider.tag == "SimBuild")
            {
                hit.transform.GetComponent<SimBuildCo>().OnClick();
            }
        }
    }
}
