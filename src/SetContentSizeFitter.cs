/*
 * Disables the ContentSizeFitter on the given object's parent for one frame and then enables it
 * again, so the layout is recomputed after the text changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetContentSizeFitter : MonoBehaviour
{
    //手动适应文本变化
    public void Set(GameObject go)
    {
        StartCoroutine(HelpSet(go.transform.parent.gameObject));
    }

    IEnumerator HelpSet(GameObject go)
    {
        go.GetComponent<ContentSizeFitter>().enabled = false;
        yield return null;
        go.GetComponent<ContentSizeFitter>().enabled = true;
    }
}
