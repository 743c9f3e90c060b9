/*
 * Gives the owner armor equal to weaponHp on equip, shows hat1, hat2 or hat3 as that armor wears
 * down, and drops itself once the armor reaches zero.
 */
using UnityEngine;

public class 路障帽子 : WeaponCo
{
    public override void Start()
    {
        base.Start();
        ChangeAllSkin("hat1");
    }

    public override void WeaponUpdate()
    {
        base.WeaponUpdate();
        if (owner)
        {
            // With weaponHp 100, armor 71 shows hat1, 50 shows hat2, 20 shows hat3, and 0 or less
            // drops the hat.
            if (owner.GetComponent<RoleCo>().roleAbCo.roleAb.armor > weaponConf.weapon.weaponHp * 0.7f)
            {
                ChangeAllSkin("hat1");
            }
            else if (owner.GetComponent<RoleCo>().roleAbCo.roleAb.armor > weaponConf.weapon.weaponHp * 0.3f)
            {
                ChangeAllSkin("hat2");
            }
            else if (owner.GetComponent<RoleCo>().roleAbCo.roleAb.armor > 0)
            {
                ChangeAllSkin("hat3");
            }
            else
            {
                DropWeapon();
            }
        }
        
    }

    public override void EquipWeapon()
    {
        AddArmor(weaponConf.weapon.weaponHp);
    }
}
