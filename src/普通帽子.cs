/*
 * Adds the weapon's weaponHp to the owner's armor on equip, and drops itself once the owner's
 * armor reaches zero or below.
 */
using UnityEngine;

public class 普通帽子 : WeaponCo
{
    public override void Start()
    {
        base.Start();
    }

    public override void WeaponUpdate()
    {
        base.WeaponUpdate();
        if (owner)
        {
            if (owner.GetComponent<RoleCo>().roleAbCo.roleAb.armor <= 0)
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
