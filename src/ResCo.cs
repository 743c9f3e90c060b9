/*
 * Moves a world-space resource pickup along an arc from startPos to endPos. It then credits its
 * amount to the matching entry in ResMgr.resList and returns itself to the pool. Init must run
 * after startPos, endPos and simRes are set, since it picks the sprite by resource type and starts
 * the flight. GenUIGo instead spawns a UI counterpart at this object's screen position.
 */
using System.Collections;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class ResCo : MonoBehaviour
{
    public Vector3 startPos;
    public Vector3 endPos;
    public SimRes simRes;
    public GameObject imageGo;
    void Start()
    {

    }
    public void Init()
    {
        // The sprite comes from the first config entry whose resType matches simRes, so each type
        // used needs an entry.
        imageGo.GetComponent<SpriteRenderer>().sprite = ResMgr.Instance.simResTypeConf.simResTypeList.FirstOrDefault((SimResTypeClass _res) => { return _res.resType == simRes.simResType; }).img;

        StartCoroutine(ParabolaFly(startPos, endPos));
    }

    void Update()
    {

    }

    IEnumerator ParabolaFly(Vector3 startPos, Vector3 endPoint)
    {
        float duration = 0.8f; // 飘到目的地的时间
        float elapsed = 0;     // 已经过去的时间

        // While the game is paused the frame is skipped without advancing elapsed, so the 0.8 s
        // flight stretches by the paused time.
        while (elapsed < duration)
        {
            if (!GameMgr.instance.isGamePaused)
            {
                float lerp = elapsed / duration; // 进度，从0到1
                Vector3 point = CalculateParabolaPoint(startPos, endPoint, lerp); // 计算当前点
                transform.position = point; // 设置当前点位置

                elapsed += Time.deltaTime; // 时间流逝
            }
            yield return null; // 发出每帧调用
        }
        transform.position = endPoint; // 确保最后一帧正好在终点
        OnFinished();
    }

    /*
     * 计算抛物线上的点，根据 t 值给出
     */
    Vector3 CalculateParabolaPoint(Vector3 start, Vector3 end, float t)
    {
        // t = 0 gives start and t = 1 gives end; the weights (1−t)², 2t(1−t) and t² always sum to
        // 1.
        float minusT = 1 - t;
        float squaredT = t * t;
        float squaredMinusT = minusT * minusT;
        float mixedProduct = minusT * t;
        // Quadratic Bezier with its control point 4 units above start: at t = 0.5 the point is
        // 0.25·start + 0.5·(start + up·4) + 0.25·end, 2 units above the point a quarter of the way
        // from start to end.
        Vector3 controlPoint = start + Vector3.up * 4;
        return squaredMinusT * start + 2 * mixedProduct * controlPoint + squaredT * end;
    }

    public void GenUIGo()
    {
        Vector3 worldPosition = this.transform.position;
        Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(GameMgr.instance.MainCamera, worldPosition);
        GameObject go = PoolMgr.Instance.GetObj(ResMgr.Instance.resUIGo);
        go.transform.parent = GameMgr.instance.tempUIGo.transform;
        go.GetComponent<ResUICo>().simRes = simRes;
        go.GetComponent<ResUICo>().Init();
        RectTransform rectTransform = go.GetComponent<RectTransform>();
        rectTransform.position = screenPosition;

        rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
        rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
    }

    private void OnFinished()
    {
        // Adds to the first resList entry of the same type; the pickup is pooled only after
        // crediting.
        ResMgr.Instance.resList.FirstOrDefault((SimRes _res) => { return _res.simResType == simRes.simResType; }).resNum += simRes.resNum;
        PoolMgr.Instance.Pushobj(this.gameObject);
    }
}
