/*
 * Sets up a role's work panel by writing the role name and configuring the four work buttons from
 * the role asset. Each button is told which work type it stands for and whether the role has that
 * work.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SimRoleWorkCo : MonoBehaviour
{
    [SerializeField]
    public GameObject simRoleGo;
    [SerializeField]
    public SimRole simRole;

    [SerializeField]
    public Text roleName;

    [SerializeField]
    public List<GameObject> SimRoleWorkButtonList;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        roleName.text = simRole.simRoleConf.simRoleAb.roleName;
        // 初始化Icon
        List<SimWorkType> simWorkTypeList = new List<SimWorkType>(){
            SimWorkType.挖矿, SimWorkType.食物, SimWorkType.伐木, SimWorkType.能量
        };
        // Button i matches type i in the fixed order above, so SimRoleWorkButtonList needs at
        // least four entries in that order.
        for(int i = 0; i < simWorkTypeList.Count; i++)
        {
            if(simRole.simRoleConf.simRoleAb.workLevelList.Any(_work => _work.simWorkType == simWorkTypeList[i]))
            {
                SimRoleWorkButtonList[i].GetComponent<SimRoleWorkButtonCo>().ownWork = true;
                // Each Init marks owned work as enabled again, whatever was toggled before.
                SimRoleWorkButtonList[i].GetComponent<SimRoleWorkButtonCo>().enable = true;
            }else
            {
                SimRoleWorkButtonList[i].GetComponent<SimRoleWorkButtonCo>().ownWork = false;
                SimRoleWorkButtonList[i].GetComponent<SimRoleWorkButtonCo>().enable = false;
            }
            SimRoleWorkButtonList[i].GetComponent<SimRoleWorkButtonCo>().simRoleWorkCo = this;
            SimRoleWorkButtonList[i].GetComponent<SimRoleWorkButtonCo>().simWorkType = simWorkTypeList[i];
            // The button's Init runs last, after its back-reference and its type are set, because
            // it reads both.
            SimRoleWorkButtonList[i].GetComponent<SimRoleWorkButtonCo>().Init();
        }
    }
}
