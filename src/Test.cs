/*
 * Turns on the Animator's run flag at start and plays fight1 on each left click.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public Animator anim;
    void Start()
    {
        anim = GetComponent<Animator>();
        anim.SetBool("run", true);
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            anim.Play("fight1");
        }
    }
}
