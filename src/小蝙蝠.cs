/*
 * A unit whose three skill slots all attack through the equipped weapon. Slot 0 needs a melee
 * weapon and slot 1 a ranged one, and the weapon is bound to those two slots on equip.
 */
using UnityEngine;

public class 小蝙蝠 : RoleCo
{
    public override void Start()
    {
        base.Start();
    }

    public override void ReleaseSkill(int i)
    {

        switch (i)
        {
            // Indexes outside 0 to 2 do nothing.
            default:
                break;
            case 0:
                roleWeaponCo.WeaponAttack();
                break;

            case 1:
                roleWeaponCo.WeaponAttack();
                break;

            case 2:
                roleWeaponCo.WeaponAttack();
                break;
        }
    }

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {

        switch (i)
        {
            case 0:
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.近战);

            case 1:
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.远程);

            default:
                // Slot 2 and any other index pass the aim check unconditionally.
                return true;
        }
    }

    public override void EquipWeapon(RoleWeaponBody roleWeaponBody)
    {
        base.EquipWeapon(roleWeaponBody);
        roleWeaponCo.EquipWeaponChangeSkill(roleWeaponBody, 0, 1);
    }
}
