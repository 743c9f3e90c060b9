/*
 * An ice fairy that fires status-bearing bullets, hits every nearby enemy with an area attack in
 * skill 1, and turns neighbouring pea shooters and watermelon pitchers blue. On each frame of
 * active, unpaused play, while it is alive and placed, ChangeBlue scans the eight cells around its
 * first grid cell. It switches any eligible role found there to blue mode and switches back to
 * green those that were in the previous scan but are not in this one. lastRoleList carries that
 * state between frames, and DieMustVoid uses it to return them all to green when the fairy dies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Linq;
using TMPro;
using Random = UnityEngine.Random;

public class 冰仙子 : RoleCo
{
    public Bullet bullet;//子弹
    public List<RoleStatus> roleStatusList;//附加状态
    public GameObject vfx1;//备战特效
    public GameObject vfx2;//变蓝特效
    /// <summary>
    /// These are the role names eligible for the blue switch. Start assigns the list, replacing any
    /// value set in the inspector.
    /// </summary>
    public List<string> colorChangeRoleList;

    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;//0技能为攻击
        colorChangeRoleList = new List<string>() { "兔兔豌豆射手", "兔兔机枪射手", "兔兔反向射手", "兔兔反向机枪", "西瓜皮投手" };
    }

    public override void Update()
    {
        base.Update();
        // This runs every frame so the blue effect follows roles as they are placed next to the
        // fairy or removed.
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd && !roleAbCo.isDead && isPlaced)
        {
            ChangeBlue();
        }
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int i)
    {
        switch (i)
        {
            case 0://攻击
                Damage damage0 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程, roleStatusList);
                roleSkillListCo.NormalBulletAttack(damage0, bullet, roleSkillCo.skillList[i].skillAimDisTypeList);

                // Stops the ready effect that ReleaseVoid(0) started before the shot.
                roleSkillCo.StopVFX(vfx1);
                break;

            case 1://技能
                // Enemies within skill 1's range are found in every direction and on other rows.
                SpecialConditions specialConditions2 = new SpecialConditions();
                specialConditions2.find360 = true;
                specialConditions2.findOtherRow = true;
                List<GameObject> roleList = roleMoveCo.FindNearestAim(transform.position, "enemy", roleSkillCo.skillList[1].skillDis, specialConditions2);
                List<Damage> damageList = new List<Damage>();
                for (int i2 = 0; i2 < roleList.Count; i2++)
                {
                    // Each enemy gets its own melee Damage carrying roleStatusList, and AOEAttack
                    // deals them all together.
                    Damage damage1 = new Damage(gameObject, roleList[i2], roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战, roleStatusList);
                    damageList.Add(damage1);
                }
                roleSkillListCo.AOEAttack(damageList);
                roleSkillCo.PlayVFX(vfx2);
                break;
        }
    }

    public override void ReleaseVoid(int i)
    {
        // Only skill 0 shows the ready effect, and ReleaseSkill(0) stops it.
        if(i == 0)
        {
            roleSkillCo.PlayVFX(vfx1);
        }
    }

    /// <summary>
    /// Eligible neighbours from the previous ChangeBlue call. Any that are not found again get
    /// reset to green.
    /// </summary>
    public List<GameObject> lastRoleList = new List<GameObject>();
    public List<GameObject> nowRoleList = new List<GameObject>();
    public void ChangeBlue()
    {
        // The list is rebuilt on each call, so only roles from the current scan count as
        // neighbours.
        nowRoleList = new List<GameObject>();
        // These are the eight neighbouring offsets, diagonals included.
        List<Vector2> dirList = new List<Vector2>() { new Vector2(1, 0),
            new Vector2(1,1),new Vector2(1,-1),new Vector2(0,1),new Vector2(0,-1),new Vector2(-1,1),new Vector2(-1,0),new Vector2(-1,-1)};
        for(int i = 0; i < dirList.Count; i++)
        {
            // Offsets are added to the first grid cell the fairy occupies. Cells off the board
            // come back null and are skipped.
            Grid grid1 = GridMgr.instance.GetGridByGridPos(roleMoveCo.gridList[0].gridPos + dirList[i]);
            if(grid1 != null)
            {
                lock (grid1.listLock)
                {
                    // While the cell's list lock is held, at most one eligible role per cell is
                    // taken: the first one found.
                    if (grid1 != null && grid1.placeRoleList.Any(_role => _role && colorChangeRoleList.Contains(_role.GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName)))
                    {
                        nowRoleList.Add(grid1.placeRoleList.FirstOrDefault(_role => _role && colorChangeRoleList.Contains(_role.GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName)));
                    }
                }
            }
        }
        for (int i1 = 0; i1 < lastRoleList.Count; i1++)
        {
            // Roles that left the neighbourhood go back to green. Destroyed ones fail the null
            // check and are skipped.
            if (lastRoleList[i1] && !nowRoleList.Contains(lastRoleList[i1]) && colorChangeRoleList.Contains(lastRoleList[i1].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName))
            {
                // The name substring picks the component to call: names containing 兔兔 use the
                // pea-shooter script, and names containing 西瓜 use the watermelon-pitcher script.
                if(lastRoleList[i1].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName.Contains("兔兔"))
                {
                    lastRoleList[i1].GetComponent<兔兔豌豆射手>().ChangeMode("green");
                }
                if (lastRoleList[i1].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName.Contains("西瓜"))
                {
                    lastRoleList[i1].GetComponent<西瓜皮投手>().ChangeMode("green");
                }
            }
        }
        // lastRoleList is rebuilt from the current scan so the next call compares against it.
        lastRoleList = new List<GameObject>();
        for (int i2 = 0; i2 < nowRoleList.Count; i2++)
        {

            if (colorChangeRoleList.Contains(nowRoleList[i2].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName))
            {
                if (nowRoleList[i2].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName.Contains("兔兔"))
                {
                    // Neighbours that stay in place get ChangeMode("blue") again every frame,
                    // which reapplies the blue tint.
                    nowRoleList[i2].GetComponent<兔兔豌豆射手>().ChangeMode("blue");
                }
                if (nowRoleList[i2].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName.Contains("西瓜"))
                {
                    nowRoleList[i2].GetComponent<西瓜皮投手>().ChangeMode("blue");
                }
            }
            lastRoleList.Add(nowRoleList[i2]);
        }
    }

    public override void DieMustVoid()
    {
        base.DieMustVoid();
        // On death, each remembered neighbour that still exists and is eligible goes back to
        // green. Without this step they would keep their blue mode.
        for (int i1 = 0; i1 < lastRoleList.Count; i1++)
        {
            if (lastRoleList[i1] && colorChangeRoleList.Contains(lastRoleList[i1].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName))
            {
                if (lastRoleList[i1].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName.Contains("兔兔"))
                {
                    lastRoleList[i1].GetComponent<兔兔豌豆射手>().ChangeMode("green");
                }
                if (lastRoleList[i1].GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName.Contains("西瓜"))
                {
                    lastRoleList[i1].GetComponent<西瓜皮投手>().ChangeMode("green");
                }
            }
        }
    }
}
