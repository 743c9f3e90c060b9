/*
 * Turns off the given object's ContentSizeFitter for one frame and then back on, so it
 * recalculates that object's size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test1 : MonoBehaviour
{
    public void Set(GameObject go)
    {
        StartCoroutine(HelpSet(go));
    }
    private IEnumerator HelpSet(GameObject go)
    {
        go.GetComponent<ContentSizeFitter>().enabled = false;
        yield return null;
        go.GetComponent<ContentSizeFitter>().enabled = true;
    }
}
