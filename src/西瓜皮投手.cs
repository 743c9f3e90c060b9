/*
 * A ranged role with two bullet modes: "green" fires bulletGreen with plain damage, and "blue"
 * fires bulletBlue with damage that carries roleStatusList. Start begins in green, and the public
 * ChangeMode switches mode, curSkin and the skin together.
 */
using System.Collections.Generic;
using UnityEngine;

public class 西瓜皮投手 : RoleCo
{
    public string mode;
    public Bullet bulletGreen;
    public Bullet bulletBlue;
    public List<RoleStatus> roleStatusList;
    public override void Start()
    {
        base.Start();
        // Starting with the cooldown full makes the first shot ready at once.
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;
        mode = "green";
        ChangeMode(mode);
    }
    #region 释放技能

    public override void ReleaseSkill(int index)
    {
        if (index == 0)
        {
            // Mode values other than green and blue fire nothing.
            if (mode == "green")
            {
                Damage damage = new(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程);
                roleSkillListCo.NormalBulletAttack(damage, bulletGreen,roleSkillCo.skillList[index].skillAimDisTypeList);
            }
            else if (mode == "blue")
            {
                Damage damage = new(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程,roleStatusList);
                roleSkillListCo.NormalBulletAttack(damage, bulletBlue,roleSkillCo.skillList[index].skillAimDisTypeList);
            }
        }
        
    }
    #endregion

    #region 修改子弹类型

    public void ChangeMode(string _mode)
    {
        // Green is always accepted. Blue is refused while mode is "red", and any other string is
        // ignored, leaving mode and skin unchanged.
        if (_mode == "green")
        {
            mode = "green";
            roleSkillCo.curSkin = "green";
            roleSkillCo.ChangeAllSkin("green");
        }else if (_mode == "blue" && mode != "red")
        {
            mode = "blue";
            roleSkillCo.curSkin = "blue";
            roleSkillCo.ChangeAllSkin("blue");
        }
    }
    #endregion
}
