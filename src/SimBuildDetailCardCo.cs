/*
 * Fills a detail card from simBuildConf with name, type and intro texts, plus one row per resource
 * type the building yields. Rows live in roleCardResCostGoList and are reused by type across
 * calls. A type with no row gets a new one built from ResNumGo and appended, so the list only
 * grows.
 */
using System.Collections.Generic;
using TMPro;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SimBuildDetailCardCo : MonoBehaviour
{
    public SimBuildConf simBuildConf;
    public Text buildName;
    public Text buildType;
    public Text buildIntro;

    public List<RoleCardResCostGo> roleCardResCostGoList;
    public GameObject BuildAbGo;
    public GameObject ResNumGo;

    public void Update()
    {

    }

    public void SetData()
    {
        buildName.text = simBuildConf.simBuild.buildName;
        buildType.text = simBuildConf.simBuild.buildType.ToString();
        buildIntro.text = simBuildConf.buildIntro;
        // Hide every row first so types this building doesn't yield stay hidden.
        for (int i = 0; i < roleCardResCostGoList.Count; i++)
        {
            roleCardResCostGoList[i].resCostGo.SetActive(false);
        }
        for (int i = 0; i < simBuildConf.simBuild.simBuildReturnResList.Count; i++)
        {
            if (roleCardResCostGoList.Any(_resGo => _resGo.simResType == simBuildConf.simBuild.simBuildReturnResList[i].simResType))
            {
                // Reuse the first row of this type; the number shown comes from the first yield
                // entry of the type, so duplicate entries show only the first.
                RoleCardResCostGo roleCardResCost = roleCardResCostGoList.Where(_resGo => _resGo.simResType == simBuildConf.simBuild.simBuildReturnResList[i].simResType).FirstOrDefault();
                roleCardResCost.resCostGo.SetActive(true);
                roleCardResCost.resCostText.text = simBuildConf.simBuild.simBuildReturnResList.Where(_res => _res.simResType == roleCardResCost.simResType).FirstOrDefault().resNum.ToString();
            }
            else
            {
                GameObject resGo = Instantiate(ResNumGo);
                // SetParent keeps world scale by default, so local scale is reset to 1 afterwards.
                resGo.transform.SetParent(BuildAbGo.transform);
                resGo.transform.localScale = new Vector3(1, 1, 1);
                // The prefab must have a child named 花费数值 with a TMP_Text and one named 图标 with an
                // Image.
                RoleCardResCostGo resCostGo = new RoleCardResCostGo(simBuildConf.simBuild.simBuildReturnResList[i].simResType, resGo, resGo.transform.Find("花费数值").GetComponent<TMP_Text>());
                resCostGo.resCostText.text = simBuildConf.simBuild.simBuildReturnResList.Where(_res => _res.simResType == resCostGo.simResType).FirstOrDefault().resNum.ToString();
                // The icon is taken from the first entry in ResMgr's type list whose resType
                // matches.
                resCostGo.resCostGo.transform.Find("图标").GetComponent<Image>().sprite = ResMgr.Instance.simResTypeConf.simResTypeList.Where(_res => _res.resType == simBuildConf.simBuild.simBuildReturnResList[i].simResType).FirstOrDefault().img;
                roleCardResCostGoList.Add(resCostGo);
            }
        }
    }
}
