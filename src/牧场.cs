/*
 * Clicking a pasture toggles the animal management panel and records this pasture as AnimalMgr's
 * current pasture.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Random = UnityEngine.Random;

public class 牧场 : SimBuildCo
{
	public override void OnClick()
    {
        CanvasUI.Instance.OpenCloseUI(GameObject.Find("Canvas_Sim_UI").GetComponent<CanvasSimUI>().SimAnimalMgrUIGo);
        AnimalMgr.Instance.pastureNow = gameObject;
    }

}
