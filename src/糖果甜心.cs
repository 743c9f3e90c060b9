/*
 * A unit with no active skill whose death clears its row. When DieMustVoid runs, it goes through
 * every role of both teams. Each living role other than itself whose last grid shares its row
 * (gridPos y) gets a pooled cloud effect at its position and is destroyed through DieDestory. The
 * candy effect plays afterwards.
 */
using UnityEngine;

public class 糖果甜心 : RoleCo
{
    public GameObject cloudVFX;
    public GameObject candyVFX;

    public override void Start()
    {
        base.Start();
    }

    public override void ReleaseSkill(int index)
    {


    }

    public override void DieMustVoid()
    {
        base.DieMustVoid();
        for (int j = 0; j < FightMgr.Instance.team1.teamRoleList.Count; j++)
        {
            GameObject aim = FightMgr.Instance.team1.teamRoleList[j];
            // Skips itself and roles already dead, and compares rows through lastGrid.gridPos.y.
            if (aim != gameObject && !aim.GetComponent<RoleCo>().roleAbCo.isDead && aim.GetComponent<RoleCo>().roleMoveCo.lastGrid.gridPos.y == roleMoveCo.lastGrid.gridPos.y)
            {
                GameObject cloud = PoolMgr.Instance.GetObj(cloudVFX);
                cloud.transform.SetParent(GameMgr.instance.tempGo.transform);
                cloud.transform.position = aim.transform.position;
                // Returns the cloud to the pool through RunActionIESecond with 1; the coroutine
                // runs on this unit.
                StartCoroutine(ToolMgr.Instance.RunActionIESecond(1, () => { PoolMgr.Instance.Pushobj(cloud); }));
                aim.GetComponent<RoleCo>().roleSkillCo.DieDestory();
            }

        }

        for (int j = 0; j < FightMgr.Instance.team2.teamRoleList.Count; j++)
        {
            GameObject aim = FightMgr.Instance.team2.teamRoleList[j];
            // Same pass for team2, so roles of both sides in the row are removed.
            if (aim != gameObject && !aim.GetComponent<RoleCo>().roleAbCo.isDead && aim.GetComponent<RoleCo>().roleMoveCo.lastGrid.gridPos.y == roleMoveCo.lastGrid.gridPos.y)
            {
                GameObject cloud = PoolMgr.Instance.GetObj(cloudVFX);
                cloud.transform.SetParent(GameMgr.instance.tempGo.transform);
                cloud.transform.position = aim.transform.position;
                StartCoroutine(ToolMgr.Instance.RunActionIESecond(1, () => { PoolMgr.Instance.Pushobj(cloud); }));
                aim.GetComponent<RoleCo>().roleSkillCo.DieDestory();
            }

        }

        // Plays once after both teams are processed, even if no role matched.
        roleSkillCo.PlayVFX(candyVFX);

    }

}
