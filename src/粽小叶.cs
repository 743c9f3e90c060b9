/*
 * A unit that alternates between summoning and resetting. In skin s1, skill 0 spawns a 粽小子 at
 * point for the unit's own team and resets skill 1's current cooldown. ReleaseVoid(0) switches to
 * s2, which allows skill 1, and skill 1 switches back to s1, allowing skill 0 again.
 */
using UnityEngine;

public class 粽小叶 : RoleCo
{
    /// <summary>
    /// Its position is where the summoned role appears.
    /// </summary>
    public GameObject point;
    public override void Start()
    {
        base.Start();
        roleSkillCo.ChangeAllSkin("s1");
        roleSkillCo.curSkin = "s1";
    }

    public override void ReleaseSkill(int i)
    {

        switch (i)
        {
            case 0:
                roleSkillListCo.CallRole(GameResMgr.Instance.RolePrefabList("粽小子"), point.transform.position, roleMoveCo.friendTeam.teamName);
                // Sets skill 1's current cooldown to 0 each time a summon happens.
                roleSkillCo.skillList[1].skillCDCur = 0f;
                break;
            case 1:
                roleSkillCo.ChangeAllSkin("s1");
                roleSkillCo.curSkin = "s1";
                break;

        }
    }

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {

        switch (i)
        {
            case 0:
                if (roleSkillCo.curSkin == "s1")
                {
                    return true;
                }
                else
                {
                    return false;
                }

            case 1:
                if (roleSkillCo.curSkin == "s2")
                {
                    return true;
                }
                else
                {
                    return false;
                }

            default:
                return true;
        }
    }

    public override void ReleaseVoid(int i)
    {

        if (i == 0)
        {
            // Skin s2 is the only state in which JudgeSpecialAim allows skill 1.
            roleSkillCo.ChangeAllSkin("s2");
            roleSkillCo.curSkin = "s2";
        }
    }
}
