/*
 * A boss unit. Start tints six skeleton slots with one shared color. Skills 0 to 2 match a melee
 * hit and two area hits, the second centred on vfx. Skill 3 summons eight 僵尸 near random
 * last-column grids. BossMove lunges at a target on a timer while the game runs, and
 * ReleaseVoid(0) moves the boss next to a random last-column grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class 金池长老 : RoleCo
{
    public GameObject cloud;
    public GameObject vfx;
    public GameObject vfx2;
    /// <summary>
    /// Accumulated unpaused time since the last lunge attempt, reset to 0 after each attempt.
    /// </summary>
    float bossMoveTime;
    public override void Start()
    {
        base.Start();
        bossMoveTime = 0;
        // The SkeletonMecanim is read as a SkeletonRenderer to reach its skeleton slots.
        var sk = (Spine.Unity.SkeletonRenderer)rolePlayer.GetComponent<Spine.Unity.SkeletonMecanim>();
        var color = new Color(1, 0.843f, 0);
        sk.skeleton.FindSlot("head").SetColor(color);
        sk.skeleton.FindSlot("body").SetColor(color);
        sk.skeleton.FindSlot("legl").SetColor(color);
        sk.skeleton.FindSlot("legr").SetColor(color);
        sk.skeleton.FindSlot("handr_3").SetColor(color);
        sk.skeleton.FindSlot("handl_3").SetColor(color);
    }

    public override void ReleaseSkill(int i)
    {
        switch (i)
        {
            case 0:
                Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage1);
                break;

            case 1:
                SpecialConditions sepcialList1 = new SpecialConditions();
                sepcialList1.find360 = true;
                sepcialList1.findOtherRow = true;
                List<GameObject> gos1 = roleMoveCo.FindNearestAim(transform.position, "enemy", roleSkillCo.skillList[1].skillDis, sepcialList1);
                List<Damage> damageList1 = new List<Damage>();
                for (int j = 0; j < gos1.Count; j++)
                {
                    Damage damage2 = new Damage(gameObject, gos1[j], roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                    damageList1.Add(damage2);
                }
                roleSkillListCo.AOEAttack(damageList1);
                FightMgr.Instance.GenGoAndLaterDestroy(vfx, transform.position, 1);
                AudioMgr.Instance.PlayAudio(AudioType.重击);
                break;

            case 2:
                SpecialConditions sepcialList2 = new SpecialConditions();
                sepcialList2.find360 = true;
                sepcialList2.findOtherRow = true;
                // Centred on vfx's position, with skill 1's range as the radius.
                List<GameObject> gos2 = roleMoveCo.FindNearestAim(vfx.transform.position, "enemy", roleSkillCo.skillList[1].skillDis, sepcialList2);
                List<Damage> damageList2 = new List<Damage>();
                for (int j = 0; j < gos2.Count; j++)
                {
                    Damage damage2 = new Damage(gameObject, gos2[j], roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                    damageList2.Add(damage2);
                }
                roleSkillListCo.AOEAttack(damageList2);
                FightMgr.Instance.GenGoAndLaterDestroy(vfx, vfx.transform.position, 1);
                AudioMgr.Instance.PlayAudio(AudioType.重击);
                break;

            case 3:
                for (int j = 0; j < 8; j++)
                {
                    // Each summon picks its own random last-column grid, shifted along x by a
                    // random offset, so positions can repeat.
                    Vector3 pos = GridMgr.instance.lastColumnGridList[Random.Range(0, GridMgr.instance.lastColumnGridList.Count)].pos + new Vector3(Random.Range(3f, 1.5f), 0, 0);
                    roleSkillListCo.CallRole(GameResMgr.Instance.RolePrefabList("僵尸"), pos, roleMoveCo.friendTeam.teamName);
                    // The cloud effect spawns at each summon position.
                    FightMgr.Instance.GenGoAndLaterDestroy(cloud, pos, 1);
                }
                roleSkillCo.PlayVFX(vfx2);
                break;

        }
    }

    public override void BossMove()
    {
        base.BossMove();
        anim.SetBool("run", false);
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGameEnd && !GameMgr.instance.isGamePaused)
        {
            // Time only accumulates while the game is started, not ended and not paused. Pausing
            // therefore freezes the countdown.
            bossMoveTime += Time.deltaTime;
            // At 60 frames per second, deltaTime is about 0.0167, so a lunge is attempted roughly
            // every 480 frames.
            if (bossMoveTime >= 8)
            {
                // Copies skill 0 and adds 跨行 so the target search can reach other rows.
                Skill fakeSkill = new Skill(roleSkillCo.skillList[0]);
                fakeSkill.skillAimDisTypeList.Add(SkillAimDisType.跨行);
                GameObject findGo = roleSkillCo.SkillAim(fakeSkill);

                if (findGo && !findGo.GetComponent<RoleCo>().roleAbCo.isDead)
                {
                    roleMoveCo.forceMoving = true;
                    // Lands 2 units right of and 1 unit above the target over 0.6.
                    StartCoroutine(roleMoveCo.ForceMoveTime(gameObject, new Vector3(findGo.transform.position.x + 2, findGo.transform.position.y + 1, findGo.transform.position.z), 0.6f));
                }

                // Resets even when no live target was found, so the next try comes after another
                // full 8.
                bossMoveTime = 0;
            }
        }
    }

    public override void ReleaseVoid(int i)
    {
        base.ReleaseVoid(i);

        if (i == 0)
        {
            // Picks one last-column grid at random and force-moves to 2 units left of it, at its
            // height, over 0.6.
            Grid lastGrid = GridMgr.instance.lastColumnGridList[Random.Range(0, GridMgr.instance.lastColumnGridList.Count)];
            Vector3 endPos = new Vector3(lastGrid.pos.x - 2, lastGrid.pos.y, 0f);

            roleMoveCo.forceMoving = true;
            StartCoroutine(roleMoveCo.ForceMoveTime(gameObject, endPos, 0.6f));
        }
    }
}
