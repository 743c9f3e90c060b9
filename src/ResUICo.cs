/*
 * UI icon that flies a collected resource to its counter slot. Init sets the sprite for simRes's
 * type and starts FlyTo, whose tween sequence ends by adding simRes.resNum to ResMgr.resList and
 * returning the icon to the pool.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ResUICo : MonoBehaviour
{

    public SimRes simRes;
    public Image imageGo;
    public void Start()
    {

    }
    public void Init()
    {
        imageGo.sprite = ResMgr.Instance.simResTypeConf.simResTypeList.FirstOrDefault((SimResTypeClass _res) => { return _res.resType == simRes.simResType; }).img;
        // An icon that ran FlyTo before ends at alpha 0 from the fade, so alpha is reset here.
        if (GetComponent<CanvasGroup>())
        {
            GetComponent<CanvasGroup>().alpha = 1f;
        }

        FlyTo();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void FlyTo()
    {
        // Slot by type: 空 is 0, 食物 is 1, 木头 is 2, and any other type is 0.
        float slotIndex = 0;
        if (simRes.simResType == SimResType.空)
        {
            slotIndex = 0;
        }
        else if (simRes.simResType == SimResType.食物)
        {
            slotIndex = 1f;

        }
        else if (simRes.simResType == SimResType.木头)
        {
            slotIndex = 2f;
        }

        RectTransform rt = GetComponent<RectTransform>();
        var targetUI = ResMgr.Instance.resCostGoList[2].resCostGo;


        float deskToLeft = 1280;
        float deskTopDown = 720;

        // Target anchored position is (-1280, 720), plus the counter panel's anchored position,
        // plus 200 per slot and 40. For 木头 the x offset past the panel is 2·200 + 40 = 440.
        Vector2 target = new Vector2(-deskToLeft, deskTopDown) + ResMgr.Instance.resCostGo.GetComponent<RectTransform>().anchoredPosition + new Vector2(200, 0) * slotIndex + new Vector2(40, 0);
        rt.localScale = Vector3.zero;
        CanvasGroup canvasGroup = rt.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = rt.gameObject.AddComponent<CanvasGroup>();
        }

        Sequence seq = DOTween.Sequence();

        var scaleTween = rt.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear);
        var moveTween = DOTween.To(() => rt.anchoredPosition,
            (v) => rt.anchoredPosition = v,
            target,
            1.5f);
        var fadeTween = canvasGroup.DOFade(0, 0.2f);

        seq.Append(scaleTween);
        seq.Append(moveTween);

        // Join after AppendInterval starts the fade with the interval, so the icon fades over the
        // last 0.2 s. Scale 0.1 + move 1.5 + 0.2 gives 1.8 s, then OnFinished runs.
        seq.AppendInterval(0.2f);

        seq.Join(fadeTween).OnStepComplete(OnFinished);

    }
    public void AddRes()
    {
        ResMgr.Instance.resList.FirstOrDefault((SimRes _res) => { return _res.simResType == simRes.simResType; }).resNum += simRes.resNum;
    }
    private void OnFinished()
    {
        AddRes();
        PoolMgr.Instance.Pushobj(this.gameObject);
    }
}
