/*
 * On Start it loads every LevelConf under Resources Level/Conf and sorts them by levelId. It then
 * adds a card that fades in for each config not marked disable to levelCardGrid. GoToLevelScene
 * loads FightScene1 through CanvasUI.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// LevelChoose界面的总管理器
/// </summary>
public class LevelChooseMgr : MonoBehaviour
{

    #region ==单例模式==
    public static LevelChooseMgr Instance;
    void Awake()
    {
        Instance = this;
    }
    #endregion



    #region ==数据相关==

    public LevelConf levelConf;

    #endregion

    #region ==UI相关==

    public GameObject levelDetailGo;

    public List<LevelConf> levelConfList;

    public GameObject levelCardGrid;
    #endregion

    #region ==卡牌相关==

    public GameObject levelCard;

    #endregion



    #region ==核心方法==
    void Start()
    {
        Init();
    }
    void Update()
    {

    }
    public void Init()
    {
        GenLevelCard();
    }

    public void GoToLevelScene()
    {
        StartCoroutine(CanvasUI.Instance.AsyncLoadScene("FightScene1"));
    }

    public void GenLevelCard()
    {
        levelConfList = Resources.LoadAll<LevelConf>("Level/Conf/").ToList();

        // OrderBy is a stable sort, so configs with equal levelIds keep their load order.
        levelConfList = levelConfList.OrderBy(conf => conf.levelId).ToList();

        for (int i = 0; i < levelConfList.Count; i++)
        {
            if (!levelConfList[i].disable)
            {
                GameObject card = Instantiate(levelCard, levelCardGrid.transform);
                // Each card gets its own copy of the config, so edits made through a card leave
                // the loaded asset unchanged.
                card.GetComponent<LevelCardCo>().levelConf = Instantiate(levelConfList[i]);
                //Init卡牌
                card.GetComponent<LevelCardCo>().Init();
                //淡入
                card.GetComponent<CanvasGroup>().alpha = 0;
                // The card starts fully transparent and fades to alpha 1 over half a second.
                card.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
            }
        }
    }
    #endregion
}
