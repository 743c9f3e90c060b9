/*
 * Drives one worker every frame while the game runs. It picks a building for its first enabled
 * work, walks there, gathers every 2 seconds, walks back to home (the 主城 building) and deposits
 * its load into ResMgr's totals. The goHome flag decides which leg RoleMove follows; it is set
 * when the load reaches the weight limit and cleared by SubmitCarry. carryResWeight and
 * resCarryNumList hold the current load between GetCarry and SubmitCarry, and FindTargetBuild
 * rewrites simWork each frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimRoleCo : MonoBehaviour
{
    [SerializeField]
    public SimRole simRole;
    public GameObject home = null;
    public SimWork simWork;
    public GameObject appointTarget = null;
    public GameObject target;
    public float carryResWeight = 0;
    public List<SimRes> resCarryNumList;
    public float workTime = 0;
    public float workMaxTime = 0;
    private bool goHome = false;

    // Start is called before the first frame update
    public virtual void Start()
    {
        // Instantiate copies the config asset, so simRoleAb comes from this worker's copy rather
        // than from the shared asset.
        SimRoleConf cloneTemp = Instantiate(simRole.simRoleConf);
        simRole.simRoleAb = cloneTemp.simRoleAb;
        resCarryNumList = new List<SimRes> ();
        // Creates one zeroed carry entry per configured resource type; GetCarry and SubmitCarry
        // find entries by type.
        for (int i = 0; i < ResMgr.Instance.simResTypeConf.simResTypeList.Count; i++)
        {
            SimRes res = new SimRes(ResMgr.Instance.simResTypeConf.simResTypeList[i].simResConf.simRes.simResType, 0);
            resCarryNumList.Add(res);
        }
        carryResWeight = 0;
        home = SimMgr.Instance.buildList.FirstOrDefault(_build => _build.buildType == SimBuildType.主城).buildGo;
        // Work starts disabled, so the DistributeWorker call below resets workTime to 0.
        simWork.disable = true;
        DistributeWorker();
    }

    // Update is called once per frame
    void Update()
    {
        if(GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd)
        {
            RoleMove();
        }
    }
    public void DistributeWorker()
    {
        if (simWork.disable)
        {
            workTime = 0;
        }
    }
    public void JudgeResType()
    {
        for (int i = 0; i < simRole.simRoleAb.workLevelList.Count; i++)
        {
            if (!simRole.simRoleAb.workLevelList[i].disable)
            {
                simWork = new SimWork(simRole.simRoleAb.workLevelList[i].simWorkType, simRole.simRoleAb.workLevelList[i].workNum);
                workMaxTime = simRole.simRoleAb.workTimeist.FirstOrDefault(_res => _res.simWorkType == simWork.simWorkType).workNum;
                break;
            }
        }
    }
    public void RoleMove()
    {
        target = FindTargetBuild();
        // The worker turns home when one more unit of the current work's resource would reach the
        // cap; for example, with a cap of 10, a load of 9 and a unit weight of 1, 10 <= 10 sets
        // goHome.
        if (simRole.simRoleAb.carryResWeight <= carryResWeight + ResMgr.Instance.simResTypeConf.simResTypeList.FirstOrDefault(_res => _res.simWorkType == simWork.simWorkType).simResConf.simResWeight)
        {
            goHome = true;
        }
        if (!simWork.disable)
        {
            // A missing target, or one with hp of 0 or less, sends the worker home even when
            // goHome is false.
            if (target != null && target.GetComponent<SimBuildCo>().simBuild.buildHp > 0)
            {
                if (!goHome)
                {
                GoWork();

                }
                else
                {
                GoHome();

                }
            }
            else
            {
                GoHome();
            }
        }
    }
    public void GoHome()
    {
        if (home != null)
        {
            // The worker walks straight toward home at moveSpeed units per second and deposits
            // once within 0.5 units, then deposits again on every frame spent there.
            if (Vector3.Distance(home.transform.position, transform.position) > 0.5f)
            {
                transform.Translate(Vector3.Normalize((home.transform.position - transform.position)) * Time.deltaTime * simRole.simRoleAb.moveSpeed);
            }
            else
            {
                SubmitCarry();
            }
        }

    }
    public void GoWork()
    {
        if (Vector3.Distance(target.transform.position, transform.position) > 0.5f)
        {
            transform.Translate(Vector3.Normalize((target.transform.position - transform.position)) * Time.deltaTime * simRole.simRoleAb.moveSpeed);
        }
        else
        {
            // Gathering happens once every 2 seconds spent within 0.5 units of the target, after
            // which the timer restarts.
            if (workTime < 2)
            {
                workTime += Time.deltaTime;
            }
            else
            {
                GetCarry();
                workTime = 0;
            }
        }
    }
    public GameObject FindTargetBuild()
    {
        // An appointed target wins while it is active and has hp above 0, and simWork then keeps
        // its previous value.
        if (appointTarget != null && appointTarget.activeSelf && appointTarget.GetComponent<SimBuildCo>().simBuild.buildHp > 0)
        {
            return appointTarget ;
        }
        GameObject targetBuild = null;
        // 判断工人有没有工作
        for (int i = 0; i < simRole.simRoleAb.workLevelList.Count; i++)
        {
            // Enabled work levels are tried in list order, and each one overwrites simWork and
            // workMaxTime, so after a failed search they hold the last level tried.
            if (!simRole.simRoleAb.workLevelList[i].disable)
            {
                simWork = new SimWork(simRole.simRoleAb.workLevelList[i].simWorkType, simRole.simRoleAb.workLevelList[i].workNum);
                workMaxTime = simRole.simRoleAb.workTimeist.FirstOrDefault(_res => _res.simWorkType == simWork.simWorkType).workNum;
                List<SimBuildType> simBuildType = new List<SimBuildType>();
                targetBuild = null;
                float dis = float.MaxValue;

                simBuildType = SimMgr.Instance.WorkToBuild(simWork.simWorkType);

                // 找离自己最近的
                for (int j = 0; j < SimMgr.Instance.buildList.Count; j++)
                {
                    // Only active buildings of the mapped types count, and distance is measured in
                    // 2D, ignoring z.
                    if (simBuildType.Contains(SimMgr.Instance.buildList[j].buildType) && SimMgr.Instance.buildList[j].buildGo.activeSelf)
                    {
                        float buildDis = Vector2.Distance(transform.position, SimMgr.Instance.buildList[j].buildGo.transform.position);
                        if (buildDis < dis)
                        {
                            dis = buildDis;
                            targetBuild = SimMgr.Instance.buildList[j].buildGo;
                        }
                    }
                }
                if (targetBuild != null)
                {
                    return targetBuild;
                }

            }
        }

        // Returns null when no enabled level has an active building, which makes RoleMove send the
        // worker home.
        return targetBuild;
    }
    public void GetCarry()
    {
        List<SimRes> carrySimRes = target.GetComponent<SimBuildCo>().Carryed();
        for (int i = 0; i < carrySimRes.Count; i++)
        {
            float maxWeight = simRole.simRoleAb.carryResWeight;
            float disWeight = ResMgr.Instance.simResTypeConf.simResTypeList.FirstOrDefault(_res => _res.simResConf.simRes.simResType == carrySimRes[i].simResType).simResConf.simResWeight;
            // Runs one pass per unit reported by Carryed, each taking up to workNum; for example,
            // 3 units with workNum 5 and enough room and stock take 15.
            for (int j = 0; j < carrySimRes[i].resNum; j++)
            {
                if (carryResWeight + disWeight <= maxWeight)
                {
                    float currentNum = simRole.simRoleAb.workNumList.FirstOrDefault(_work => SimMgr.Instance.WorkToRes(_work.simWorkType) == carrySimRes[i].simResType).workNum;
                    float returnNum = target.GetComponent<SimBuildCo>().simBuildConf.simBuild.simBuildReturnResList.FirstOrDefault(_res => _res.simResType == carrySimRes[i].simResType).resNum;
                    float getNum = 0;
                    // Takes the full work amount when the building holds enough, otherwise what
                    // is left, e.g. work 5, left 3 gives 3.
                    if (returnNum >= currentNum)
                    {
                        getNum = currentNum;
                    }
                    else
                    {
                        getNum = returnNum;
                    }
                    // Only as many units as still fit under the cap, e.g. cap 12, carrying 10,
                    // weight 1 gives 2.
                    getNum = Mathf.Min(getNum, Mathf.Floor((maxWeight - carryResWeight) / disWeight));
                    carryResWeight += disWeight * getNum ;
                    resCarryNumList.FirstOrDefault(_res => _res.simResType == carrySimRes[i].simResType).resNum += getNum;
                    target.GetComponent<SimBuildCo>().simBuildConf.simBuild.simBuildReturnResList.FirstOrDefault(_res => _res.simResType == carrySimRes[i].simResType).resNum -= getNum;
                }
                else
                {
                    // A full load stops this resource and marks the worker to go home, but later
                    // resources in the list are still tried.
                    goHome = true;
                    break;
                }
            }

        }

    }
    public void SubmitCarry()
    {
            for (int i = 0; i < resCarryNumList.Count; i++)
            {
                // Carried types absent from ResMgr.resList are not added, yet every carried amount
                // is zeroed below.
                if (ResMgr.Instance.resList.Any(_res => _res.simResType == resCarryNumList[i].simResType))
                {
                    ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == resCarryNumList[i].simResType).resNum += resCarryNumList[i].resNum;
                }

            }

            for (int i = 0; i < resCarryNumList.Count; i++)
            {
                resCarryNumList[i].resNum = 0;
            }
        carryResWeight = 0;
        // Clearing goHome sends the worker back toward work on the next RoleMove, unless the
        // weight check there sets it again.
        goHome = false;
    }
}
