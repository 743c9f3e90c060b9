/*
 * Each frame, shows or hides a role's stat panel and, while the role is alive, writes its current
 * damage, hp and armor into three TMP_Text labels.
 */
using TMPro;
using UnityEngine;

public class RoleUICo : MonoBehaviour
{
    public RoleCo roleCo;
    public GameObject RoleUI;

    public bool showUI;


    //记录数值文本
    public GameObject DamageGo;
    public GameObject HpGo;
    public GameObject ArmorGo;

    void Update()
    {
        // An unplaced role always hides its panel, whatever showUI was set to.
        if(!roleCo.isPlaced) showUI = false;

        // SetActive is called only when the panel's state actually differs from showUI.
        if(showUI&&!RoleUI.activeSelf) RoleUI.SetActive(true);
        else if(!showUI&&RoleUI.activeSelf) RoleUI.SetActive(false);

        if(roleCo && !roleCo.roleAbCo.isDead)
        {
            DamageGo.GetComponent<TMP_Text>().text = roleCo.roleAbCo.roleAb.damage.ToString();

            HpGo.GetComponent<TMP_Text>().text = roleCo.roleAbCo.roleAb.hp.ToString();

            ArmorGo.GetComponent<TMP_Text>().text = roleCo.roleAbCo.roleAb.armor.ToString();
        }
       
       
    }
}
