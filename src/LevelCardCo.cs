/*
 * Level selection card. Init shows the level name and derives selectability from saved player
 * data, and Selected stores the matching config and opens the level detail UI.
 */
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

public class LevelCardCo : MonoBehaviour
{
    #region 标记变量
    public Text levelNameText;

    public LevelConf levelConf;
    public GameObject mask;
    public GameObject finish;
    public bool canSelect;

    #endregion
    void Update()
    {
        
    }

    public void Init()
    {
        levelNameText.text = levelConf.levelName;
        // Finished levels show the finish mark and are selectable; otherwise only ids in the
        // unlocked list are selectable, and all others get the mask.
        if (DataSaveMgr.Instance.playerData.finishedLevelIdList.Contains(levelConf.levelId))
        {
            finish.SetActive(true);
            mask.SetActive(false);
            canSelect = true;
        }
        else
        {
            finish.SetActive(false);
            if (DataSaveMgr.Instance.playerData.unlockLevelIdList.Contains(levelConf.levelId))
            {
                mask.SetActive(false);
                canSelect = true;
            }
            else
            {
                mask.SetActive(true);
                canSelect = false;
            }
                
        }
    }

    public void Selected()
    {
        if (canSelect)
        {
            // The manager's own config is looked up by id and written both to the level chooser
            // and to the local data config before the detail UI opens.
            LevelConf _levelConf = LevelChooseMgr.Instance.levelConfList.FirstOrDefault(_conf => _conf.levelId == levelConf.levelId);
            #region 初始化

            LevelChooseMgr.Instance.levelConf = _levelConf;
            GameResMgr.LocalDataConf.levelConf = _levelConf;
            
            #endregion
            
            CanvasUI.Instance.OpenCloseUI(LevelChooseMgr.Instance.levelDetailGo);    
        }
    }
}
