/*
 * Fills a role detail card: SetData copies the name, intro and initial damage, max HP, armor and
 * speed from roleAbConf into the UI text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RoleDetailCardCo : MonoBehaviour
{
    public RoleAbConf roleAbConf;
    public Text roleName;
    public Text roleType;
    public Text roleIntro;

    public TMP_Text roleDamage;
    public TMP_Text roleHp;
    public TMP_Text roleArmor;
    public TMP_Text roleSpeed;
    void Update()
    {

    }
    /// <summary>
    /// Requires roleAbConf and these text fields to be assigned first; stats use default ToString
    /// formatting.
    /// </summary>
    public void SetData()
    {
        roleName.text = roleAbConf.roleName;
        roleIntro.text = roleAbConf.roleIntro;
        roleDamage.text = roleAbConf.roleAbilityInit.damage.ToString();
        roleHp.text = roleAbConf.roleAbilityInit.hpMax.ToString();
        roleArmor.text = roleAbConf.roleAbilityInit.armor.ToString();
        roleSpeed.text = roleAbConf.roleAbilityInit.speed.ToString();
    }
}
