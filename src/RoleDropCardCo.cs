/*
 * Temporary card dropped onto the field. Init flies it along a curve from startPos to endPos, sets
 * a twelve-second lifetime and restores full opacity. While the game runs, the timer counts down,
 * blinks the card in its last three seconds and returns it to the pool at zero unless it is being
 * dragged. Beginning a drag fades the card and hands its config, ability, team and free placement
 * to the fight manager; a valid drop places the role and pools the card, while an invalid one
 * cancels and shows the card again.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class RoleDropCardCo:MonoBehaviour,IDragHandler, IBeginDragHandler,IEndDragHandler
{
    public RoleAbConf roleAbConf;  
    /// <summary>
    /// 特殊赋值
    /// </summary>
    public bool shouldSetRoleAb = false;
    public RoleAbility roleAb;
    public string team;
    public float cardTime;
    public Vector3 startPos;
    public Vector3 endPos;
    public Image roleImg;

    public bool isDragging;

    public bool isDestroy;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isDragging)
        {
            OnDragVoid();
        }
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd)
        {
            UpdateTimer();
        }
    }
    #region 拖拽
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (GameMgr.instance.isGameStarted&&!GameMgr.instance.isGameEnd)
        {
            Selected();
            isDragging = true;    
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        CardEndDrag();
        isDragging = false;
    }
    #endregion

    public void Init()
    {
        if (roleImg)
        {
            roleImg.sprite = roleAbConf.roleImg;    
        }
        StartCoroutine(ParabolaFly(startPos,endPos));
        cardTime = 12.0f;
        isDragging = false;
        isDestroy = false;
        
        DOTweenInit();
    }

    public void DOTweenInit()
    {
        // Killing all tweens on the CanvasGroup before setting alpha to 1 stops both the blink
        // loop and the selection fade, so the card is fully visible again.
        GetComponent<CanvasGroup>().DOKill();
        GetComponent<CanvasGroup>().alpha = 1;
    }
    /// <summary>
    /// 拖拽
    /// </summary>
    public void CardEndDrag()
    {
        if (FightMgr.Instance.isPlacing)
        {
            if (FightMgr.Instance.canPlace)
            {
                FightMgr.Instance.PlaceRole();
                PoolMgr.Instance.Pushobj(gameObject);
            }
            else
            {
                // On an invalid drop the card stays on the field, and its timer keeps running.
                DOTweenInit();
                FightMgr.Instance.CancelPlace();
            }
        }
    }
    public void Selected()
    {
        StopBlinking();
        GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        FightMgr.Instance._roleAbConf = roleAbConf;
        FightMgr.Instance._roleAb =roleAb;
        FightMgr.Instance.shouldSetRoleAb = shouldSetRoleAb;
        FightMgr.Instance._roleCard =gameObject;
        FightMgr.Instance.freePlace = true;
        FightMgr.Instance.team = team;
        FightMgr.Instance.StartPlaceRole();
        
    }

    IEnumerator ParabolaFly(Vector3 startPos, Vector3 endPoint)
    {
        float duration = 0.8f;
        float elapsed = 0;
        // elapsed only advances while unpaused, so the flight freezes in place during a pause;
        // after 0.8 s of unpaused time the card snaps to endPoint.
        while (elapsed < duration)
        {
            if (!GameMgr.instance.isGamePaused)
            {
                float t = elapsed / duration;
                Vector3 position = CalculateParabolaPoint(startPos, endPoint, t);
                transform.position = position;
                elapsed += Time.deltaTime;    
            }
            yield return null;
        }
        transform.position = endPoint;
        OnFinished();
    }
    //抛物线轨迹算法
    Vector3 CalculateParabolaPoint(Vector3 start, Vector3 end, float t)
    {
        // Quadratic Bezier with the control point 4 units above start: (1−t)²·start +
        // 2(1−t)t·control + t²·end. E.g., t 0.5 gives 0.75·start + 0.25·end + 2 units up.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float ut = u * t;
        Vector3 controlPoint = start + Vector3.up * 4;
        Vector3 point = uu * start + 2 * ut * controlPoint + tt * end;
        return point;
    }
    public void OnFinished()
    {

    }

    public void OnDragVoid()
    {
        
    }

    private void UpdateTimer()
    {
        if (cardTime > 0)
        {
            cardTime -= Time.deltaTime;
            // From 3 s remaining, every frame requests blinking; StartBlinking ignores the request
            // while a tween is already running.
            if (cardTime <= 3.0f && !isDragging)
            {
                // 正在倒计时，可以播放倒计时动画等
                StartBlinking();
            }
        }
        else 
        {
            // Expiry waits while the card is dragged; isDestroy stops the pool push from repeating
            // on later frames once cardTime has reached zero.
            if (!isDragging&&!isDestroy)
            {
                isDestroy = true;
                // 倒计时结束，隐藏
                PoolMgr.Instance.Pushobj(gameObject);    
            }
        }
    }

    private void StartBlinking()
    {
        // The IsTweening check stops loops from stacking; it also means blinking cannot start
        // while the 0.5 s selection fade is running.
        if (DOTween.IsTweening(GetComponent<CanvasGroup>()))
        {
            return;
        }
        // 使用DOTween实现萤光闪烁
        GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    private void StopBlinking()
    {
        // 停止渐变
        DOTweenInit();
    }
}
