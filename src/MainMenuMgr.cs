/*
 * After 60 seconds on the main menu, mercuryImg fades in over two seconds. Each UnlockLevel call
 * adds one to a counter, and the tenth call grants the rewards of levels 0 through index and marks
 * them finished and unlocked. That call also fades the image out. The finish flag then stops both
 * the fade-in and the grant from happening again.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuMgr : MonoBehaviour
{
    public float time;
    public GameObject mercuryImg;
    private bool finish;
    private int pointNum;  // 攒整活


    void Start()
    {
        time = 0;
        mercuryImg.GetComponent<CanvasGroup>().alpha = 0;
        mercuryImg.SetActive(false);
        finish = false;
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time >= 60f && !mercuryImg.activeSelf && !finish)
        {
            mercuryImg.SetActive(true);
            mercuryImg.GetComponent<CanvasGroup>().DOFade(1, 2);
        }
    }

    public void UnlockLevel(int index)
    {
        pointNum += 1;
        if (pointNum >= 10 && !finish)
        {
            finish = true;

            // index is inclusive: index 3 grants levels 0, 1, 2 and 3.
            for (int i = 0; i <= index; i++)
            {
                // Levels are loaded by file name, so the assets must be named 0, 1 and so on up to
                // index; a copy is read so the asset itself is not changed.
                LevelConf levelConf = Resources.Load<LevelConf>("Level/Conf/" + i.ToString());
                levelConf = Instantiate(levelConf);
                // A level pays its coins once, as a first win does; one already finished pays none.
                if (!DataSaveMgr.Instance.playerData.finishedLevelIdList.Contains(levelConf.levelId))
                    DataSaveMgr.Instance.AddPlayerCoin(levelConf.levelRewardCoin);
                DataSaveMgr.Instance.AddPlayerRole(levelConf.levelRewardRole);
                DataSaveMgr.Instance.AddPlayerBuild(levelConf.levelRewardSimBuild);
                DataSaveMgr.Instance.AddPlayerWorker(levelConf.levelRewardSimRole);
                DataSaveMgr.Instance.AddPlayerFinishedLevel(new List<int> { levelConf.levelId });
                DataSaveMgr.Instance.AddPlayerUnlockLevel(levelConf.unlockLevelIdList);

            }


            mercuryImg.GetComponent<CanvasGroup>().DOFade(0, 2).OnComplete(() => mercuryImg.SetActive(false));
        }
    }
}
