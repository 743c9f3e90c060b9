/*
 * A role with no skill effect: Start only runs the base setup, and ReleaseSkill does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Random = UnityEngine.Random;

public class 冲浪莉莉: RoleCo
{
    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int index)
    {

    }
}
