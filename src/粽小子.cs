/*
 * A unit with an unarmed bite in slot 0 and two weapon attacks in slots 1 and 2. The weapon is
 * bound to slots 1 and 2 on equip. The aim check requires melee for slot 1 and ranged for slot 2,
 * and allows slot 0 and any other index unconditionally.
 */
using UnityEngine;

public class 粽小子 : RoleCo
{
    public override void Start()
    {
        base.Start();
    }
    public override void Update()
    {
        base.Update();
    }

    public override void ReleaseSkill(int i)
    {

        switch (i)
        {
            default:
                break;

            case 0:
                Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage1);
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
            case 1:
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.近战);

            case 2:
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.远程);

            default:
                return true;
        }
    }

    public override void EquipWeapon(RoleWeaponBody roleWeaponBody)
    {
        base.EquipWeapon(roleWeaponBody);
        // Binds the weapon to slots 1 and 2, leaving slot 0's plain melee bite untouched.
        roleWeaponCo.EquipWeaponChangeSkill(roleWeaponBody, 1, 2);
    }
}
