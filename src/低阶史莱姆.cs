/*
 * A melee role that bites with skill 0, while skills 1 and 2 attack through its weapon controller.
 * Start fills the bite cooldown and tints the Spine body slot a random colour. ReleaseSkill
 * dispatches by skill index, JudgeSpecialAim gates the two weapon skills by weapon type, and
 * EquipWeapon passes skills 1 and 2 to the weapon controller.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Spine.Unity;
using Random = UnityEngine.Random;

public class 低阶史莱姆: RoleCo
{
    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        // Starting with the cooldown full so the first bite is ready at once on spawn.
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;//0技能为攻击
        // Each colour channel is drawn separately from 0 to 1, so each slime gets its own body
        // colour when it starts.
        rolePlayer.GetComponent<Spine.Unity.SkeletonMecanim>().skeleton.FindSlot("body").SetColor(new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));//随机身体颜色
    }

    // 在Update中添加东西
    public override void Update()
    {
        base.Update();
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int i)
    {
        switch (i)
        {
            case 0://攻击
                // The target comes from the skill's distance check, and damage and knockback come
                // from the role's current ability values.
                Damage damage0 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage0);
                AudioMgr.Instance.PlayAudio(AudioType.近战啃咬);
                break;

            case 1:
                roleWeaponCo.WeaponAttack();
                break;

            case 2:
                roleWeaponCo.WeaponAttack();
                break;
        }
    }

    // 添加判定技能aim是否合适的内容
    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        // Skill 1 is allowed only when the weapon check passes for melee, and skill 2 only when it
        // passes for ranged. Any other index, the bite included, is never blocked here.
        switch (i)
        {
            case 1://攻击
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.近战);
            case 2://攻击
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.远程);
            default:
                return true;
        }
    }

    public override void EquipWeapon(RoleWeaponBody roleWeaponBody)
    {
        base.EquipWeapon(roleWeaponBody);
        // Skills 1 and 2 are the slots tied to the equipped weapon, which matches the weapon
        // branches in ReleaseSkill and JudgeSpecialAim.
        roleWeaponCo.EquipWeaponChangeSkill(roleWeaponBody, 1, 2);
    }
}
