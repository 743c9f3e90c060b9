/*
 * Serializable skill data holding a maximum and a current cooldown, a distance, a disable flag and
 * a list of aim distance types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

[System.Serializable]
public class Skill
{
    [SerializeField]
    public float skillCDMax;    

    [SerializeField]
    public float skillCDCur;

    [SerializeField]
    public float skillDis;

    [SerializeField]
    public bool skillDisable;

    [SerializeField]
    public List<SkillAimDisType> skillAimDisTypeList;

    public Skill(Skill skill)
    {
        this.skillCDMax = skill.skillCDMax;
        this.skillCDCur = skill.skillCDCur;
        this.skillDis = skill.skillDis;

        // A new list is built, so adding or removing entries on the copy leaves the source skill's
        // list unchanged.
        this.skillAimDisTypeList = new List<SkillAimDisType>();
        
        for(int i = 0; i < skill.skillAimDisTypeList.Count; i++)
        {
            this.skillAimDisTypeList.Add(skill.skillAimDisTypeList[i]);
        }
    }
}
