/*
 * Hires workers and moves them between job groups. GenWorker asks JudgeGenWorker whether the cap
 * and the player's resources allow the hire. If they do, it places a pooled worker at the 主城
 * building, adds it to workerList and the 空闲 group, deducts the costs and creates its UI row.
 * InitWorkerGroup wires each job group's 加 and 减 buttons to ChangeWorkerNum, which shifts a worker
 * between that group and the 空闲 group. Groups are found by comparing roleType.ToString() with
 * strings, so the enum names must match.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class SimMgr : MonoBehaviour
{
    public bool JudgeGenWorker(SimRoleConf simRoleConf)
    {
        // The count text is refreshed even when hiring is refused; with a cap of 5, five workers
        // already block a sixth.
        workerNumText.text = workerList.Count + "/" + workerNumMax;
        if (workerList.Count >= workerNumMax)
        {
            CanvasSetting.Instance.OpenTipsUI("目前最大只能拥有" + workerNumMax + "名工人，购买房屋可以增加工人容纳量");
            return false;
        }
        for (int i = 0; i < simRoleConf.simRoleAb.resCostList.Count; i++)
        {
            // Every cost type must exist in ResMgr.resList. One short resource, such as a cost of
            // 10 against 8 held, refuses the hire, and nothing is deducted here.
            if (simRoleConf.simRoleAb.resCostList[i].resNum > ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == simRoleConf.simRoleAb.resCostList[i].simResType).resNum)
            {
                CanvasSetting.Instance.OpenTipsUI("还买不起哦");
                return false;
            }
        }
        return true;
    }
    public void GenWorker()
    {
        // Uses the simRoleConf field, the same config that UpdateWorkerInfo displays.
        canGen = JudgeGenWorker(simRoleConf);
        if (!canGen)
        {
            return;
        }

        GameObject workerGo = GameResMgr.Instance.SimRolePrefabList(simRoleConf.simRoleAb.roleName);
        GameObject worker = PoolMgr.Instance.GetObj(workerGo);
        worker.transform.SetParent(SimRoleGo.transform);
        // New workers spawn at the 主城 building, which must be present in buildList.
        worker.transform.position = buildList.FirstOrDefault(_build => _build.buildType == SimBuildType.主城).buildGo.transform.position;
        worker.name = workerGo.name;
        // The role is set to 空闲 before Start runs, matching the 空闲 group the worker joins below.
        worker.GetComponent<SimRoleCo>().simRole.roleType = SimRoleType.空闲;
        worker.GetComponent<SimRoleCo>().Start();
        workerList.Add(worker);
        workerNumText.text = workerList.Count + "/" + workerNumMax;
        workerGroupList.FirstOrDefault(_group => _group.roleType.ToString() == "空闲").groupNum += 1;
        workerGroupList.FirstOrDefault(_group => _group.roleType.ToString() == "空闲").workerList.Add(worker);
        for (int i = 0; i < simRoleConf.simRoleAb.resCostList.Count; i++)
        {
            // Costs are deducted only once the worker exists; for example, 25 held minus a cost of
            // 10 leaves 15.
            ResMgr.Instance.resList.FirstOrDefault(_res => _res.simResType == simRoleConf.simRoleAb.resCostList[i].simResType).resNum -= simRoleConf.simRoleAb.resCostList[i].resNum;
        }
        GameObject workerUI = Instantiate(workerUIGo);
        workerUI.transform.SetParent(workerUIList.transform);
        // SetParent keeps the world transform, which can alter the local scale under a scaled
        // parent, so the scale is reset to 1.
        workerUI.transform.localScale = new Vector3(1, 1, 1);
        workerUI.GetComponent<SimRoleWorkCo>().simRoleGo = worker;
        workerUI.GetComponent<SimRoleWorkCo>().simRole.simRoleConf = worker.GetComponent<SimRoleCo>().simRole.simRoleConf;
        workerUI.GetComponent<SimRoleWorkCo>().Init();
    }
    public void InitWorkerGroup()
    {
        for (int i = 0; i < workerGroupList.Count; i++)
        {
            if (workerGroupList[i].roleType.ToString() != "空闲")
            {
                // Copying i gives each listener its own index; capturing i directly would leave
                // every button using the final loop value.
                int current = i;
                workerGroupList[i].ui.transform.Find("减").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // The 减 button passes -1 and the 加 button passes +1.
                    ChangeWorkerNum(-1, workerGroupList[current].roleType.ToString());
                });
                workerGroupList[i].ui.transform.Find("加").GetComponent<Button>().onClick.AddListener(() =>
                {
                    ChangeWorkerNum(1, workerGroupList[current].roleType.ToString());
                });
            }
        }
    }
    public void UpdateWorkerGroup()
    {
        for (int i = 0; i < workerGroupList.Count; i++)
        {
            if (workerGroupList[i].roleType.ToString() != "空闲")
            {
                workerGroupList[i].ui.transform.Find("工人种类名").GetComponent<TMP_Text>().text = workerGroupList[i].roleType.ToString();
                workerGroupList[i].ui.transform.Find("人数").GetComponent<TMP_Text>().text = workerGroupList[i].groupNum.ToString();
            }
            else
            {
                // The 空闲 group has no buttons, and its ui object is itself the text that shows its
                // count.
                workerGroupList[i].ui.GetComponent<TMP_Text>().text = workerGroupList[i].groupNum.ToString();
            }
        }
    }
    public void ChangeWorkerNum(int num, string type)
    {
        SimRoleGroup simRoleGroup = workerGroupList.FirstOrDefault(_group => _group.roleType.ToString() == type);
        SimRoleGroup simRoleGroupXian = workerGroupList.FirstOrDefault(_group => _group.roleType.ToString() == "空闲");
        
        // A num of 0 does nothing. Adding needs enough idle workers and removing needs enough in
        // the target group; for example, 加 with 0 idle workers is ignored.
        if (num > 0 && simRoleGroupXian.groupNum >= Mathf.Abs(num))
        {
            DistributeWorker(num, simRoleGroup, simRoleGroupXian);
        }
        else if (num < 0 && simRoleGroup.groupNum >= Mathf.Abs(num))
        {
            RestWorker(num, simRoleGroup, simRoleGroupXian);
        }
    }
    public void DistributeWorker(int num, SimRoleGroup simRoleGroup, SimRoleGroup simRoleGroupXian)
    {
        // Counts move by |num| while only the first listed worker moves, so counts match list
        // sizes for a num of ±1, which is what the buttons pass.
        simRoleGroup.groupNum += Mathf.Abs(num);
        simRoleGroupXian.groupNum -= Mathf.Abs(num);
        GameObject worker = simRoleGroupXian.workerList[0];
        simRoleGroup.workerList.Add(worker);
        simRoleGroupXian.workerList.RemoveAt(0);
        worker.GetComponent<SimRoleCo>().simRole.roleType = simRoleGroup.roleType;
        // SimRoleCo.DistributeWorker resets the worker's workTime only when its work is disabled.
        worker.GetComponent<SimRoleCo>().DistributeWorker();
    }
    public void RestWorker(int num, SimRoleGroup simRoleGroup, SimRoleGroup simRoleGroupXian)
    {
        simRoleGroup.groupNum -= Mathf.Abs(num);
        simRoleGroupXian.groupNum += Mathf.Abs(num);
        GameObject worker = simRoleGroup.workerList[0];
        simRoleGroupXian.workerList.Add(worker);
        simRoleGroup.workerList.RemoveAt(0);
        worker.GetComponent<SimRoleCo>().simRole.roleType = SimRoleType.空闲;
        worker.GetComponent<SimRoleCo>().DistributeWorker();
    }
    public void UpdateWorkerInfo()
    {
        if (simRoleConf == null)
        {
            return;
        }
        workerImg.sprite = simRoleConf.simRoleAb.roleImg;
        workerNameText.text = simRoleConf.simRoleAb.roleName;
        for(int i=0;i < workerCostList.Count; i++)
        {
            // Each cost slot is shown only when the role's cost list has its resource type, and it
            // displays that cost's amount.
            if(simRoleConf.simRoleAb.resCostList.Any(_resCost => _resCost.simResType == workerCostList[i].simResType))
            {
                workerCostList[i].resCostGo.SetActive(true);
                workerCostList[i].resCostText.text = simRoleConf.simRoleAb.resCostList.FirstOrDefault(_resCost => _resCost.simResType == workerCostList[i].simResType).resNum.ToString();
            }
            else
            {
                workerCostList[i].resCostGo.SetActive(false);
            }
        }
    }
}
