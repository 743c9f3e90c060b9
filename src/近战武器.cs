/*
 * A melee weapon that adds no armor when equipped. On attack, it hits the owner's current target
 * with the weapon's own damage and knockback.
 */
using UnityEngine;

public class 近战武器 : WeaponCo
{
    public override void Start()
    {
        base.Start();
    }

    public override void WeaponUpdate()
    {
        base.WeaponUpdate();
    }

    public override void EquipWeapon()
    {
        
    }

    public override void WeaponAttack()
    {
        base.WeaponAttack();
        // The target comes from the owner's skill checks, using weaponSkill as the skill index.
        // The Damage names the owner, not the weapon, as the attacker.
        GameObject _aim = owner.GetComponent<RoleCo>().roleSkillCo.SkillJudgeDisReturnGo(weaponConf.weapon.weaponSkill);
        if (JudgeSpecialAim(_aim))
        {
            Damage _damage = new(owner, _aim,weaponConf.weapon.weaponDamage,
                weaponConf.weapon.weaponKnockBack,DamageType.近战);
            owner.GetComponent<RoleCo>().roleSkillListCo.NormalAttack(_damage);
        }
    }
}
