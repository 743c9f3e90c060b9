/*
 * Clicking this sim building toggles the sim management panel found on the Canvas_Sim_UI object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Random = UnityEngine.Random;

public class 主城 : SimBuildCo
{
    public override void OnClick()
    {
        CanvasUI.Instance.OpenCloseUI(GameObject.Find("Canvas_Sim_UI").GetComponent<CanvasSimUI>().SimMgrUIGo);
    }
}
