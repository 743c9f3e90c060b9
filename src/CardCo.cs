/*
 * Base card UI that routes pointer and drag events to virtual hooks for subclasses to override.
 * Once the game has started, each frame recomputes canPlace through JudgeCanPlace and toggles the
 * mask; while the game is running and unpaused it also calls CalCD and, during a drag, OnDragVoid.
 * Hover maps to CardIn and CardOut, drag start to Selected, drag end to CardEndDrag, and a click
 * before the game starts to RemoveCard. Start records the initial rotation and local position,
 * then calls InitData.
 */
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class CardCo:MonoBehaviour,IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler,IPointerDownHandler,IDragHandler,IBeginDragHandler,IEndDragHandler
{
    public Image roleImg;

    /// <summary>
    /// 花费资源图
    /// </summary>
    public List<RoleCardResCostGo> resCostGoList;
    public GameObject mask;
    /// <summary>
    /// cd遮罩
    /// </summary>
    public GameObject CDMask;
    /// <summary>
    /// 放置权限
    /// </summary>
    public bool canPlace;
    /// <summary>
    /// 初始旋转
    /// </summary>
    protected Quaternion initRotate;
    protected Vector3 initPos;

    public float cd;
    
    /// <summary>
    /// 拖动判定变量
    /// </summary>
    public bool isDragging;
    public virtual void Start()
    {
        initRotate = transform.rotation;
        initPos = transform.localPosition;
        InitData();
    }

    public virtual void Update()
    {
        if (GameMgr.instance.isGameStarted)
        {
            // canPlace is refreshed even while paused or after the end, so the mask follows
            // placement rules whenever the game has started.
            canPlace = JudgeCanPlace();
            if (canPlace)
            {
                if (mask)
                {
                    mask.SetActive(false);
                }
            }
            else
            {
                if (mask)
                {
                    mask.SetActive(true);
                }
            }
        }

        // Cooldown and drag ticking stop while paused and after the game ends.
        if (GameMgr.instance.isGameStarted&&!GameMgr.instance.isGamePaused&&!GameMgr.instance.isGameEnd)
        {
            CalCD();
            if (isDragging)
            {
                OnDragVoid();
            }    
        }
    }
    /// <summary>
    /// 数据初始化
    /// </summary>
    public virtual void InitData() { }
    public virtual bool JudgeCanPlace() { return false; }

    public virtual void CalCD() { }
    #region 触发role详情
    public void OnPointerEnter(PointerEventData eventData)
    {
        CardIn();
    }

    
    public void OnPointerExit(PointerEventData eventData)
    {
        CardOut();
    }

    #endregion

    /// <summary>
    /// 去除美食卡片
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Combined with the inner check, RemoveCard runs only when the game has not started and
        // has not ended.
        if (!GameMgr.instance.isGameStarted || GameMgr.instance.isGameEnd)
        {
            if (!GameMgr.instance.isGameEnd)
            {
                RemoveCard();    
            }
            
        }
    }

   

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {

    }

    /// <summary>
    /// Selected runs before isDragging is set, so the subclass's selection logic sees the card as
    /// not yet dragging.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (GameMgr.instance.isGameStarted&&!GameMgr.instance.isGameEnd)
        {
            if (!GameMgr.instance.isGameEnd)
            {
                Selected();    
            }
            
            isDragging = true;    
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (GameMgr.instance.isGameStarted&&!GameMgr.instance.isGameEnd)
        {
            // Any drag motion hides the detail card that hovering opened.
            CardOut();    
        }
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // CardEndDrag runs while isDragging is still true; the flag is cleared only afterwards.
        CardEndDrag();
        isDragging = false;
    }
    public virtual void CardIn()
    {
    }
    public virtual void CardOut()
    {
    }
    public virtual void Selected()
    {
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd)
        {
           
        }
    }
    public virtual void RemoveCard()
    {
        
    }
    public virtual void CardEndDrag()
    {
    }
    public virtual void OnDragVoid()
    {
        
    }
}

/// <summary>
/// Pairs a resource type with its cost row object and text label; the card classes search lists of
/// these by type.
/// </summary>
[System.Serializable]
public class RoleCardResCostGo
{
    [SerializeField] public SimResType simResType;
    [SerializeField] public GameObject resCostGo;
    [SerializeField] public TMP_Text resCostText;

    public RoleCardResCostGo(SimResType simResType, GameObject resCostGo, TMP_Text resCostText)
    {
        this.simResType = simResType;
        this.resCostGo = resCostGo;
        this.resCostText = resCostText;
    }
}
