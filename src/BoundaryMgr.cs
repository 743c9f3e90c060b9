/*
 * A trigger volume that calls DieDestory on any placed role tagged team1 or team2 that enters it,
 * subject to the game-mode check below. Awake publishes it through the static Instance.
 */
using UnityEngine;

public class BoundaryMgr : MonoBehaviour
{
    public static BoundaryMgr Instance;

    private void Awake() {
        Instance = this;
    }

    #region 方法
    private void OnTriggerEnter(Collider other) 
    {
        // Only roles already placed on the field are affected.
        if(other.GetComponent<RoleCo>().isPlaced) {
            if(other.tag == "team1" || other.tag == "team2") {
                if(other.tag == "team1" || other.tag == "team2" && GameMgr.instance.gameModeList.Contains(GameMode.我是僵尸)) {
                    other.gameObject.GetComponent<RoleCo>().roleSkillCo.DieDestory();
                }
            }
        }
    }
    #endregion
}
