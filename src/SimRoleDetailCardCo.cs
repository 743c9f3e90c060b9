/*
 * Fills a role detail card from simRoleConf with the role name and one cost slot for each resource
 * type the role costs. Slots are looked up by resource type. A missing slot is created from a
 * template, filled and added to the list, so later calls reuse it instead of creating another.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SimRoleDetailCardCo : MonoBehaviour
{   
    
    public SimRoleConf simRoleConf;

    public Text simRoleName;

    public List<RoleCardResCostGo> roleCardResCostGoList;

    public GameObject BuildAbGo;
    public GameObject ResNumGo;
    public void Update()
    {
    }
    public void SetData()
    {   
        simRoleName.text = simRoleConf.simRoleAb.roleName;
        // Hiding every slot first leaves only this role's own costs visible.
        for(int i = 0; i < roleCardResCostGoList.Count; i++)
        {
            roleCardResCostGoList[i].resCostGo.SetActive(false);
        }
        for(int i = 0; i < simRoleConf.simRoleAb.resCostList.Count; i++)
        {
            if(roleCardResCostGoList.Any(_resGo => _resGo.simResType == simRoleConf.simRoleAb.resCostList[i].simResType))
            {   
                RoleCardResCostGo roleCardResCost = roleCardResCostGoList.FirstOrDefault(_resGo => _resGo.simResType == simRoleConf.simRoleAb.resCostList[i].simResType);
                roleCardResCost.resCostGo.SetActive(true);
                // When a type appears twice in the cost list, the first entry's number is shown.
                roleCardResCost.resCostText.text = simRoleConf.simRoleAb.resCostList.FirstOrDefault(_res => _res.simResType == roleCardResCost.simResType).resNum.ToString();
            }
            else
            {
                GameObject _Go = Instantiate(ResNumGo);
                _Go.transform.SetParent(BuildAbGo.transform);
                // SetParent keeps the world transform by default, which can change the local
                // scale, so the scale is reset to 1.
                _Go.transform.localScale = new Vector3(1,1,1);
                RoleCardResCostGo resCostGo = new RoleCardResCostGo(simRoleConf.simRoleAb.resCostList[i].simResType, _Go, _Go.transform.Find("花费数值").GetComponent<TMP_Text>());
                resCostGo.resCostText.text = simRoleConf.simRoleAb.resCostList.FirstOrDefault(_res => _res.simResType == resCostGo.simResType).resNum.ToString();
                // The icon comes from the shared resource type config and is matched on the same
                // resource type.
                resCostGo.resCostGo.transform.Find("图标").GetComponent<Image>().sprite = ResMgr.Instance.simResTypeConf.simResTypeList.FirstOrDefault(_res => _res.resType == simRoleConf.simRoleAb.resCostList[i].simResType).img;
                roleCardResCostGoList.Add(resCostGo);
            }
        }
    }
}
