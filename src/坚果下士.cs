/*
 * A unit whose skin follows its health and whose two skills both attack through the equipped
 * weapon. Start sets skin s1. Each Update then chooses s2 when hp is at or below half of hpMax,
 * and s1 otherwise, so the skin can switch back after healing.
 */
using UnityEngine;

public class 坚果下士 : RoleCo
{
    public override void Start()
    {
        base.Start();
        roleSkillCo.ChangeAllSkin("s1");
        roleSkillCo.curSkin = "s1";
    }

    public override void Update()
    {
        base.Update();
        // With hpMax 100, hp 50 gives s2 and hp 51 gives s1. ChangeAllSkin runs every frame, not
        // only when the threshold is crossed.
        if (roleAbCo.roleAb.hp <= roleAbCo.roleAb.hpMax * 0.5f)
        {
            roleSkillCo.ChangeAllSkin("s2");
            roleSkillCo.curSkin = "s2";
        }
        else
        {
            roleSkillCo.ChangeAllSkin("s1");
            roleSkillCo.curSkin = "s1";
        }
    }


    public override void ReleaseSkill(int i)
    {

        switch (i)
        {
            case 0:
                roleWeaponCo.WeaponAttack();
                break;

            case 1:
                roleWeaponCo.WeaponAttack();
                break;
        }

    }

    /// <summary>
    /// Skill 0 needs a melee weapon and skill 1 a ranged one; any other index is always allowed.
    /// </summary>
    public override bool JudgeSpecialAim(GameObject aim, int i)
    {

        switch (i)
        {
            case 0:
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.近战);

            case 1:
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.远程);

            default:
                return true;
        }
    }

    public override void EquipWeapon(RoleWeaponBody roleWeaponBody)
    {
        base.EquipWeapon(roleWeaponBody);
        // Binds the equipped weapon to skill slots 0 and 1, the two slots whose aim checks ask for
        // melee and ranged.
        roleWeaponCo.EquipWeaponChangeSkill(roleWeaponBody, 0, 1);
    }
}
