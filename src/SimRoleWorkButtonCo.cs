/*
 * Drives one work-type button on a role's work panel. Init shows or hides its marker objects based
 * on ownWork and enable, and it shows the level taken from the role asset. ChangeWorkEnable flips
 * enable and writes the change onto the matching work entry of the role object. It then asks that
 * role to redistribute work and calls Init to redraw the button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SimRoleWorkButtonCo : MonoBehaviour
{
    public SimRoleWorkCo simRoleWorkCo;

    public SimWorkType simWorkType;

    public GameObject ownWorkGo;

    public GameObject enableGo;

    public GameObject levelGo;

    public bool ownWork;

    public bool enable;
    void Start()
    {
    }

    public void Init()
    {
        if(ownWork)
        {   
            ownWorkGo.SetActive(true);
            // Owned and enabled shows only enableGo; owned but disabled shows only ownWorkGo.
            if(enable)
            {
                enableGo.SetActive(true);
                ownWorkGo.SetActive(false);
            }else
            {
                enableGo.SetActive(false);
            }
            levelGo.SetActive(true);
            // The first child's Text gets the workNum of the asset's first entry for this work
            // type, so such an entry has to exist.
            levelGo.transform.GetChild(0).GetComponent<Text>().text = simRoleWorkCo.simRole.simRoleConf.simRoleAb.workLevelList.FirstOrDefault(_work => _work.simWorkType == simWorkType).workNum.ToString();
        }else
        {
            ownWorkGo.SetActive(false);
            enableGo.SetActive(false);
            levelGo.SetActive(false);
        }
        
    }
    public void ChangeWorkEnable()
    {
        if(ownWork)
        {   
            AudioMgr.Instance.PlayAudio(AudioType.点击卡片, true);
            if(enable)
            {
                enable = false;
                simRoleWorkCo.simRoleGo.GetComponent<SimRoleCo>().simRole.simRoleAb.workLevelList.FirstOrDefault(_work => _work.simWorkType == simWorkType).disable=true;

                // The work the role is doing now is flagged too when it is this type, and this
                // happens before DistributeWorker runs so it sees the new state.
                if(simRoleWorkCo.simRoleGo.GetComponent<SimRoleCo>().simWork.simWorkType == simWorkType)
                {
                    simRoleWorkCo.simRoleGo.GetComponent<SimRoleCo>().simWork.disable = true;
                }
                simRoleWorkCo.simRoleGo.GetComponent<SimRoleCo>().DistributeWorker();
            }else
            {
                enable = true;
                simRoleWorkCo.simRoleGo.GetComponent<SimRoleCo>().simRole.simRoleAb.workLevelList.FirstOrDefault(_work => _work.simWorkType == simWorkType).disable=false;

                if(simRoleWorkCo.simRoleGo.GetComponent<SimRoleCo>().simWork.simWorkType == simWorkType)
                {
                    simRoleWorkCo.simRoleGo.GetComponent<SimRoleCo>().simWork.disable = false;
                }
                simRoleWorkCo.simRoleGo.GetComponent<SimRoleCo>().DistributeWorker();
            }
            Init();
        }
    }
}
