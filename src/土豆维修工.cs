/*
 * A potato role with two states held in mode. It starts in mode 1, where only skill 1 is usable;
 * that skill switches it to mode 2 and the idle2 animation. In mode 2 only skill 0 is usable. That
 * skill deals explosion damage to every enemy found in range, plays the blast effect and sound,
 * and kills the potato.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Random = UnityEngine.Random;

public class 土豆维修工 : RoleCo
{
    public int mode;//1：地雷模式 2：隐身模式
    public GameObject 爆炸特效;//爆炸的范围特效
    public AudioClip boomClip;//爆炸声

    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        mode = 1;
        // idle2 is cleared so the animator starts in the mode-1 pose.
        anim.SetBool("idle2", false);
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int i)
    {
        switch (i)
        {
            case 0://爆炸
                SpecialConditions specialConditions0 = new SpecialConditions();
                specialConditions0.find360 = true;
                specialConditions0.findOtherRow = true;
                specialConditions0.findFly = true;
                specialConditions0.findInvisible = true;
                // The search range is the skill distance plus 1. It includes other rows, every
                // direction, and flying and invisible enemies.
                List<GameObject> roleList = roleMoveCo.FindNearestAim(transform.position, "enemy", roleSkillCo.skillList[0].skillDis+1, specialConditions0);
                List<Damage> damageList = new List<Damage>();
                for (int i2 = 0; i2 < roleList.Count; i2++)
                {
                    Damage damage1 = new Damage(gameObject, roleList[i2], roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.爆炸);
                    damageList.Add(damage1);
                }
                roleSkillListCo.AOEAttack(damageList);
                roleSkillCo.PlayVFX(爆炸特效);
                AudioMgr.Instance.PlayAudio(boomClip);
                // The potato dies as part of its own explosion, so skill 0 runs at most once.
                roleSkillCo.Die();
                break;
            case 1://隐身
                mode = 2;
                anim.SetBool("idle2", true);
                break;
        }
    }

    // 添加判定技能aim是否合适的内容
    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        switch (i)
        {
            case 0://技能
                // This is a one-way gate: skill 0 is allowed only in mode 2 and skill 1 only in
                // mode 1, and nothing in this class sets mode back to 1.
                if (mode == 2)
                {
                    return true;
                }
                return false;
            case 1:
                if (mode == 1)
                {
                    return true;
                }
                return false;
            default:
                return true;
        }
    }
}
