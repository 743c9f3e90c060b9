/*
 * Relays each call with its index to the same-named RoleCo method two parents up.
 */
using UnityEngine;

public class SkillRelease : MonoBehaviour
{
    //动画
    void AnimReleaseSkill(int i)
    {
        transform.parent.parent.GetComponent<RoleCo>().ReleaseSkill(i);
    }
    void AnimReleaseVoid(int i)
    {
        transform.parent.parent.GetComponent<RoleCo>().ReleaseVoid(i);
    }
}
