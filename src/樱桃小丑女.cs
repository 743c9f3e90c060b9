/*
 * A one-shot exploding unit. Skill 0 finds every enemy within skill 0's range in any direction and
 * row, including flying and invisible ones. It deals explosion damage to each, plays the effect
 * and sound, and then the unit dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class 樱桃小丑女 : RoleCo
{
    public GameObject 爆炸特效;
    public override void Start()
    {
        base.Start();
    }

    public override void ReleaseSkill(int i)
    {
        if (i == 0)
        {
            // Turns on all four search widenings, so no enemy in range is filtered out by row,
            // direction, flight or visibility.
            SpecialConditions specialList = new SpecialConditions();
            specialList.find360 = true;
            specialList.findOtherRow = true;
            specialList.findFly = true;
            specialList.findInvisible = true;
            List<GameObject> gos = roleMoveCo.FindNearestAim(transform.position, "enemy", roleSkillCo.skillList[0].skillDis, specialList);
            List<Damage> damageList = new List<Damage>();
            for (int s = 0; s < gos.Count; s++)
            {
                Damage damage1 = new Damage(gameObject, gos[s], roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.爆炸);
                damageList.Add(damage1);
            }
            roleSkillListCo.AOEAttack(damageList);

            roleSkillCo.PlayVFX(爆炸特效);
            AudioMgr.Instance.PlayAudio(AudioType.爆炸);
            // Dies after dealing damage, so skill 0 can fire only once.
            roleSkillCo.Die();
        }
    }

}
