/*
 * Toggles the active state of the given object and then turns this object's ContentSizeFitter off
 * for one frame before turning it back on. This makes the fitter recompute the layout size after
 * children appear or vanish.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ControlSize : MonoBehaviour
{
    
    void Start()
    {
        SetContentSizeActive();
    }
    public void SetButtonActive(GameObject button)
    {
        if(!button.activeSelf)
        {
            button.SetActive(true);
        }else
        {
            button.SetActive(false);
        }
        SetContentSizeActive();
     }   
    private void SetContentSizeActive()
    {
        StartCoroutine(HelpSet());
    }
    private IEnumerator HelpSet()
    {
        GetComponent<ContentSizeFitter>().enabled = false;
        yield return null;
        GetComponent<ContentSizeFitter>().enabled = true;
    }
}
