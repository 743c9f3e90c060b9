/*
 * A role whose skin follows its health and whose hits push the attacker sideways. Update picks
 * skin s1, s2 or s3 from the ratio of hp to hpMax. After the base handling, GetHurtVoid
 * force-moves a living attacker that dealt positive damage into a neighbouring lane.
 */
using UnityEngine;

public class 蒜泥儿 : RoleCo
{
    public override void Start()
    {
        base.Start();
        roleSkillCo.curSkin = "s1";
        roleSkillCo.ChangeAllSkin("s1");
    }
    public override void Update()
    {
        base.Update();
        // The bands are: hp at least 70% of hpMax gives s1, from 30% up to 70% gives s2, and below
        // 30% gives s3. With hpMax 100, hp 70 gives s1, 69 and 30 give s2, and 29 gives s3.
        if (roleAbCo.roleAb.hp >= roleAbCo.roleAb.hpMax * 0.7f)
        {
            // Comparing with curSkin first means ChangeAllSkin runs only when the band changes,
            // not every frame.
            if (roleSkillCo.curSkin != "s1")
            {
                roleSkillCo.curSkin = "s1";
                roleSkillCo.ChangeAllSkin("s1");
            }
        }
        if (roleAbCo.roleAb.hp < roleAbCo.roleAb.hpMax * 0.7f &&
            roleAbCo.roleAb.hp >= roleAbCo.roleAb.hpMax * 0.3f)
        {
            if (roleSkillCo.curSkin != "s2")
            {
                roleSkillCo.curSkin = "s2";
                roleSkillCo.ChangeAllSkin("s2");
            }
        }
        if (roleAbCo.roleAb.hp < roleAbCo.roleAb.hpMax * 0.3f)
        {
            if (roleSkillCo.curSkin != "s3")
            {
                roleSkillCo.curSkin = "s3";
                roleSkillCo.ChangeAllSkin("s3");
            }
        }
       
    }
    #region 释放技能

    public override void ReleaseSkill(int i)
    {
        
    }

    #endregion

    #region 每次受伤

    public override void GetHurtVoid(Damage damage)
    {
        base.GetHurtVoid(damage);
        if (damage.attacker && !damage.attacker.GetComponent<RoleCo>().roleAbCo.isDead && damage.damage > 0)
        {
            damage.attacker.GetComponent<RoleCo>().roleMoveCo.forceMoving = true;
            // The push happens only when the attacker stands on a grid cell, since both the start
            // position and the neighbour lookups come from that cell.
            if (damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid != null)
            {
                Vector3 _targetPos = damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid.pos;
                // The neighbours are the cells at gridPos y - 1 and y + 1. When both exist one is
                // picked at random; otherwise whichever one exists is used.
                if (GridMgr.instance.GetGridByGridPos(damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid.gridPos + new Vector2(0,-1)) != null &&
                    GridMgr.instance.GetGridByGridPos(damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid.gridPos + new Vector2(0,1)) != null)
                {
                    // Random.Range(0, 2) on ints yields 0 or 1, which maps to -1 or +1, so either
                    // neighbouring row is chosen with equal odds.
                    int _random = Random.Range(0, 2) * 2 - 1;
                    _targetPos = GridMgr.instance.GetGridByGridPos(damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid.gridPos + new Vector2(0,_random)).pos;
                }
                else if (GridMgr.instance.GetGridByGridPos(damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid.gridPos + new Vector2(0,-1)) != null)
                {
                    _targetPos = GridMgr.instance.GetGridByGridPos(damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid.gridPos + new Vector2(0,-1)).pos;
                }
                else if (GridMgr.instance.GetGridByGridPos(damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid.gridPos + new Vector2(0,1)) != null)
                {
                    _targetPos = GridMgr.instance.GetGridByGridPos(damage.attacker.GetComponent<RoleCo>().roleMoveCo.grid.gridPos + new Vector2(0,1)).pos;
                }
                
                // If no neighbouring lane exists, _targetPos stays the attacker's own cell. The
                // random y offset, 0 to -0.18, staggers pushed units inside the lane.
                StartCoroutine(damage.attacker.GetComponent<RoleCo>().roleMoveCo.ForceMoveTime(damage.attacker,_targetPos + new Vector3(0,Random.Range(-0.18f,0),0), 0.6f));
            }
        }
    }

    #endregion
}
