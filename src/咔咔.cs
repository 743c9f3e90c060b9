/*
 * A role whose one skill steals a target. It plays a flash effect and, if the target is alive,
 * drops a card copying the target's config and abilities. It then covers the target with a pooled
 * cloud and kills it without a death animation or fade. Each cloud is tracked in cloudList and
 * returned to the pool after one second, or when this role dies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Random = UnityEngine.Random;

public class 咔咔 : RoleCo
{
    public GameObject flashVFX;//施放技能特效
    public GameObject cloudVFX;//云朵特效
    public GameObject card;
    List<GameObject> cloudList;//云朵列表
    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        cloudList = new List<GameObject>();
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int index)
    {
        switch (index)
        {
            case 0://技能
                roleSkillCo.PlayVFX(flashVFX);
                // The target comes from the distance check, without the special-aim filter.
                GameObject role = roleSkillCo.SkillJudgeDisReturnGoWithOutJudgeSpecialAim(0);
                if (role != null)
                {
                    if (!role.GetComponent<RoleCo>().roleAbCo.isDead)
                    {
                        // The card gets an instantiated copy of the config asset and a RoleAbility
                        // built from the target's abilities. It is tagged with this role's tag and
                        // flies to a point 0.5 to 1.5 units right of the target at z -2.
                        RoleAbConf roleAbConf = Instantiate<RoleAbConf>(role.GetComponent<RoleCo>().roleAbCo.roleAbConf);
                        UIMgr.Instance.GenRoleDropCard(card, roleAbConf, true, new RoleAbility(role.GetComponent<RoleCo>().roleAbCo.roleAb), tag, role.transform.position, new Vector3(role.transform.position.x + Random.Range(0.5f, 1.5f), role.transform.position.y, -2f));
                    }
                    // The cloud is created even for a target that is already dead.
                    GameObject cloud = PoolMgr.Instance.GetObj(cloudVFX);
                    cloud.transform.SetParent(GameMgr.instance.tempGo.transform);
                    cloud.transform.position = role.transform.position;
                    cloudList.Add(cloud);
                    roleSkillCo.PlayVFX(cloud);
                    //偷取死亡
                    role.GetComponent<RoleCo>().roleSkillCo.dieAnimDisable = true;
                    // Both flags are set before Die so the target disappears without its own death
                    // animation or fade.
                    role.GetComponent<RoleCo>().roleSkillCo.dieFadeDisable = true;
                    role.GetComponent<RoleCo>().roleSkillCo.Die();

                    // A coroutine on this role releases the cloud after one second.
                    StartCoroutine(ToolMgr.Instance.RunActionIESecond(1f, () =>
                    {
                        DeleteCloud(cloud);
                    }));
                }
                break;
        }
    }

    public void DeleteCloud(GameObject go)
    {
        PoolMgr.Instance.Pushobj(go);
        cloudList.Remove(go);
    }

    public override void DieMustVoid()
    {
        base.DieMustVoid();
        // Clouds whose one-second timer has not yet run are returned to the pool here.
        for (int i = 0; i < cloudList.Count; i++)
        {
            PoolMgr.Instance.Pushobj(cloudList[i]);
        }
    }
}
