/*
 * A melee unit with a bite and a dash. JudgeSpecialAim(…, 1) works out a landing point one unit
 * beyond an occupied grid and stores it in endPos. ReleaseSkill(1) then force-moves the unit there
 * over 0.6, so the check must run before the release. ReleaseVoid(0) clears the forceMoving flag
 * the dash sets.
 */
using UnityEngine;

public class 巨犬精灵 : RoleCo
{
    /// <summary>
    /// Dash destination shared between JudgeSpecialAim and ReleaseSkill(1). It keeps its previous
    /// value when no grid is found.
    /// </summary>
    Vector3 endPos = Vector3.zero;
    public override void Start()
    {
        base.Start();
    }

    public override void ReleaseSkill(int index)
    {
        switch (index)
        {
            case 0:
                Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage1);
                AudioMgr.Instance.PlayAudio(AudioType.近战啃咬);
                break;

            case 1:
                roleMoveCo.forceMoving = true;
                StartCoroutine(roleMoveCo.ForceMoveTime(gameObject, endPos, 0.6f));
                break;
        }
    }

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        if (i == 1)
        {
            // With no grids on the path, the dash is refused and endPos is left unchanged.
            if (roleMoveCo.gridList.Count == 0)
            {
                return false;
            }

            Grid grid;
            if (roleMoveCo.friendTeam.teamName == "team1")
            {
                // For team1, a unit at or left of the first grid targets that grid. Otherwise it
                // looks up the grid one column further (gridPos x + 1).
                if (transform.position.x <= roleMoveCo.gridList[0].pos.x)
                {
                    grid = roleMoveCo.gridList[0];
                }
                else
                {
                    grid = GridMgr.instance.GetGridByGridPos(roleMoveCo.gridList[0].gridPos + new Vector2(1, 0));
                }

                if (grid != null)
                {
                    // Lands one unit past the grid's x at the unit's current height. Example: a
                    // grid at x 4 gives an endPos x of 5.
                    endPos = new Vector3(grid.pos.x + 1, transform.position.y, 0);
                }

            }
            else
            {
                // Mirror image for the other team: the comparison is reversed, the neighbour is
                // one column back (gridPos x - 1), and the landing point is one unit before the
                // grid.
                if (transform.position.x >= roleMoveCo.gridList[0].pos.x)
                {
                    grid = roleMoveCo.gridList[0];
                }
                else
                {
                    grid = GridMgr.instance.GetGridByGridPos(roleMoveCo.gridList[0].gridPos + new Vector2(-1, 0));

                }

                if (grid != null)
                {
                    endPos = new Vector3(grid.pos.x - 1, transform.position.y, 0);
                }
            }

            // The dash is allowed only when the chosen grid exists and has at least one role
            // placed on it.
            if (grid != null && grid.placeRoleList.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            return true;
        }
    }

    public override void ReleaseVoid(int index)
    {

        switch (index)
        {
            case 0:
                // Ends the forced move that ReleaseSkill(1) turned on.
                roleMoveCo.forceMoving = false;
                break;

            case 1:
                break;

            case 2:
                break;

        }
    }
}
