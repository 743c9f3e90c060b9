/*
 * When generated, a house adds its buildHp, truncated to int, to the global worker cap.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Random = UnityEngine.Random;

public class 住房 : SimBuildCo
{
    public override void GenStart()
    {
        SimMgr.Instance.workerNumMax += (int)simBuild.buildHp; // 工人上限
    }
}
