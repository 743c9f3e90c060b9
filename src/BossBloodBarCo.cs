/*
 * Each frame fills the boss health bar with the tracked boss's hp over hpMax, and destroys the
 * bar's own object once the boss object is gone or marked dead.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class BossBloodBarCo : MonoBehaviour
{
    public Image bloodBar;
    public Text nameText;

    #region 标识变量
    public GameObject bossGo;
    private bool isDead;
    #endregion
    void Update()
    {
        if (bossGo == null||bossGo.GetComponent<RoleCo>().roleAbCo.isDead)
        {
            DestroyBar();
            return;
        }

        // Mathf.Max clamps the ratio at zero, so hp below zero shows an empty bar rather than a
        // negative fill.
        bloodBar.fillAmount = Mathf.Max(0, bossGo.GetComponent<RoleCo>().roleAbCo.roleAb.hp / bossGo.GetComponent<RoleCo>().roleAbCo.roleAb.hpMax);
    }

    public void DestroyBar()
    {
        // isDead keeps Destroy from being requested again on later calls.
        if (!isDead)
        {
            isDead = true;
            Destroy(gameObject);    
        }
    }
}
