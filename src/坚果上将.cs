/*
 * A nut general that shows skin s2 at half health or below and s1 above it, checked every frame.
 * Skill 0 heals each 坚果下士 on the eight surrounding cells by 5, capped at maximum health, with a
 * short effect on each healed role. Skill 1 summons a 坚果下士 on the cell to its right.
 * JudgeSpecialAim allows skill 1 only when that cell exists and is empty, and ReleaseSkill checks
 * the same cell again before summoning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Linq;
using TMPro;
using Random = UnityEngine.Random;

public class 坚果上将: RoleCo
{
    public GameObject vfx;

    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        roleSkillCo.ChangeAllSkin("s1");
        roleSkillCo.curSkin = "s1";
    }

    public override void Update()
    {
        base.Update();
        // The comparison is inclusive: with hpMax 100, hp 50 shows s2 and hp 51 shows s1.
        // ChangeAllSkin runs every frame, even when the skin stays the same.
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

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int index)
    {
        switch (index)
        {
            case 0://光环
                List<Vector2> dirList = new List<Vector2>() { new Vector2(1, 0),
            new Vector2(1,1),new Vector2(1,-1),new Vector2(0,1),new Vector2(0,-1),new Vector2(-1,1),new Vector2(-1,0),new Vector2(-1,-1)};
                for (int i = 0; i < dirList.Count; i++)
                {
                    // Neighbours are taken around the first grid cell. Off-board cells come back
                    // null and are skipped.
                    Grid grid = GridMgr.instance.GetGridByGridPos(roleMoveCo.gridList[0].gridPos + dirList[i]);
                    if (grid != null)
                    {
                        lock (grid.listLock)
                        {
                            if (grid != null && grid.placeRoleList.Any(_role => _role && _role.GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName == "坚果下士"))
                            {
                                // Only the first 坚果下士 in each cell is healed, and only while it is
                                // not dead.
                                GameObject role = grid.placeRoleList.FirstOrDefault(_role => _role && _role.GetComponent<RoleCo>().roleAbCo.roleAbConf.roleName == "坚果下士");
                                if(!role.GetComponent<RoleCo>().roleAbCo.isDead)
                                {
                                    // Heal, then clamp: hp 98 of 100 becomes 103 and is set back
                                    // to 100.
                                    role.GetComponent<RoleCo>().roleAbCo.roleAb.hp += 5;
                                    if (role.GetComponent<RoleCo>().roleAbCo.roleAb.hp > role.GetComponent<RoleCo>().roleAbCo.roleAb.hpMax)
                                    {
                                        role.GetComponent<RoleCo>().roleAbCo.roleAb.hp = role.GetComponent<RoleCo>().roleAbCo.roleAb.hpMax;
                                    }
                                    // The pooled effect sits one unit nearer on z under tempGo and
                                    // goes to DestroyAfterDelay after one second.
                                    GameObject go = PoolMgr.Instance.GetObj(vfx);
                                    go.transform.position = role.transform.position + new Vector3(0, 0, -1);
                                    go.transform.parent = GameMgr.instance.tempGo.transform;
                                    roleSkillCo.PlayVFX(go);
                                    GameMgr.instance.DestroyAfterDelay(go, 1f);
                                }
                            }
                        }
                    }
                }
                break;
            case 1://召唤
                // Offset (1, 0) is the cell to the right in grid coordinates, the same cell
                // JudgeSpecialAim checks.
                Grid grid2 = GridMgr.instance.GetGridByGridPos(roleMoveCo.gridList[0].gridPos + new Vector2(1, 0));
                if(grid2 != null && !grid2.haveRole)
                {
                    // The summoned role joins this role's friendly team.
                    roleSkillListCo.CallRole(GameResMgr.Instance.RolePrefabList("坚果下士"), grid2, roleMoveCo.friendTeam.teamName);
                }
                break;
        }
    }

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        switch (i)
        {
            case 1://召唤
                Grid grid = GridMgr.instance.GetGridByGridPos(roleMoveCo.gridList[0].gridPos + new Vector2(1, 0));
                if (grid == null || grid.haveRole)
                {
                    return false;
                }
                return true;
            default:
                return true;
        }
    }
}
