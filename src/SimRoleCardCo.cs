/*
 * Shop card for buying a simulation worker. Init shows the role's name and image, and in
 * simulation modes hovering shows the worker detail card. A click while the game is running calls
 * Selected, which asks SimMgr whether this worker can be generated; if so, it plays the click
 * sound, stores a clone of the config on SimMgr and opens a confirmation dialog that takes
 * SimMgr.GenWorker as its callback.
 */
using DG.Tweening;
using Spine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 场外牌，商店牌
/// </summary>
public class SimRoleCardCo:MonoBehaviour,IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler,IPointerDownHandler, IDragHandler,IBeginDragHandler,IEndDragHandler
{
    public SimRoleConf simRoleConf;
    #region 标记变量
    public Text roleText;
    public Image roleImg;
    public bool isDragging;
    #endregion

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init()
    {
        roleText.text = simRoleConf.simRoleAb.roleName;
        roleImg.sprite = simRoleConf.simRoleAb.roleImg;
    }

    /// <summary>
    /// 展示详情
    /// </summary>
    public void CardIn()
    {
        if (GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟)||GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图))
        {
            SimMgr.Instance.SetSimRoleDetailCard(simRoleConf);
            #region 常规设置

            // Both other detail cards are hidden so only the worker detail shows.
            SimMgr.Instance.buildDetailCardShow = false;
            UIMgr.Instance.roleDetailCardShow = false;
            
            #endregion
        }
    }

    public void CardOut()
    {
        if (GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟)||GameMgr.instance.gameModeList.Contains(GameMode.Sim模拟小地图))
        {
            #region 常规设置

            SimMgr.Instance.simRoleDetailCardShow = false;
            #endregion            
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        CardIn();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CardOut();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Selection happens on click, not on drag; isDragging is set here and cleared only by
        // OnEndDrag.
        if (GameMgr.instance.isGameStarted&&!GameMgr.instance.isGameEnd)
        {
            Selected();
            isDragging = true;    
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;
    }

    /// <summary>
    /// 卡片内容
    /// </summary>
    public virtual void Selected()
    {
        // Exits unless the game has started and not ended, and unless SimMgr accepts this worker
        // config.
        if (!GameMgr.instance.isGameStarted||GameMgr.instance.isGameEnd)
        {
            return;
        }
        if (!SimMgr.Instance.JudgeGenWorker(simRoleConf))
        {
            return;
        }
        AudioMgr.Instance.PlayAudio(AudioType.点击卡片,true);
        #region 常规设置

        // SimMgr gets its own clone of the config before GenWorker is passed to the dialog as its
        // callback.
        SimMgr.Instance.simRoleConf = Instantiate(simRoleConf);
        CanvasSetting.Instance.OpenChooseUI("是否购买"+simRoleConf.simRoleAb.roleName,SimMgr.Instance.GenWorker,true);

        #endregion
    }
}
