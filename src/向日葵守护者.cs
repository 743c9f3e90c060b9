/*
 * A sunflower role that produces sim resources when used through skill 0 and bites nearby enemies
 * with skill 1. Production picks one entry of simResList using the weights in randomList and drops
 * a random amount near genPos. Its battlecry raises the food cost of each card for this role in
 * UIMgr's card list by one. When GameMgr.RandomBool(30) succeeds, it also raises the wood cost by
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Linq;
using TMPro;
using Random = UnityEngine.Random;

public class 向日葵守护者: RoleCo
{
    public List<SimRes> simResList;//相关资源
    public List<float> randomList;//生资源的概率权重大小
    public GameObject genPos;//自动生成的位置

    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        // Skill 1 is the attack here, so its cooldown starts full rather than skill 0's.
        roleSkillCo.skillList[1].skillCDCur = roleSkillCo.skillList[1].skillCDMax;
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int index)
    {
        switch (index)
        {
            case 0://手动生产资源
                float randomNum = 0; // 定义一个和概率相关的积累变量
                float random;
                for (int i = 0; i < randomList.Count; i++)
                {
                    randomNum += randomList[i];
                }
                // This is a weighted pick. For example, weights 1 and 3 give a total of 4: a roll
                // of 0.8 takes the first entry and 2.5 takes the second. The lists are indexed
                // together, so randomList needs at least as many entries as simResList.
                random = UnityEngine.Random.Range(0f, randomNum);
                randomNum = 0;
                for (int i = 0; i < simResList.Count; i++)
                {
                    randomNum += randomList[i];
                    if(random <= randomNum)
                    {
                        // The float Random.Range includes its maximum and the cast truncates, so
                        // the amount runs from 1 to resNum. For example, resNum 4 yields 1 to 4,
                        // and 4 only on an exact maximum roll.
                        SimRes simRes = new SimRes(simResList[i].simResType, (int)UnityEngine.Random.Range(1f, simResList[i].resNum));
                        // The resource travels from genPos to a point up to 1.5 units left or
                        // right of it, at the sunflower's own height. The return ends the skill
                        // after one resource.
                        roleSkillListCo.GenRes(simRes, genPos.transform.position, new Vector3(genPos.transform.position.x + UnityEngine.Random.Range(-1.5f, 1.5f), transform.position.y, genPos.transform.position.z));
                        return;
                    }
                }
                break;
            case 1://攻击
                Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage1);
                AudioMgr.Instance.PlayAudio(AudioType.近战啃咬);
                break;
        }
    }

    // 添加触发卡面丢弃后的Buff
    public override void ReleaseBattlecry()
    {
        base.ReleaseBattlecry();
        List<GameObject> cardList = UIMgr.Instance.roleCardGoList.FindAll(_card => _card.GetComponent<RoleCardCo>().roleAbConf.roleName == "向日葵守护者");
        for (int i = 0; i< cardList.Count; i++)
        {
            // The change goes into each card's own config, and InitData then refreshes the card
            // from it.
            cardList[i].GetComponent<RoleCardCo>().roleAbConf.resCostList.FirstOrDefault(_res => _res.simResType== SimResType.食物).resNum+=1;
            if(GameMgr.instance.RandomBool(30))
            {
                cardList[i].GetComponent<RoleCardCo>().roleAbConf.resCostList.FirstOrDefault(_res => _res.simResType == SimResType.木头).resNum += 1;
            }
            cardList[i].GetComponent<RoleCardCo>().InitData();
        }
    }
}
