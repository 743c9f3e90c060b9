/*
 * Drag handle for a property card. Starting a drag plays the card sound and, during a running
 * game, asks PropertyMgr to begin placing; ending the drag places or cancels.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class PropertyButtonCo : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    public bool isDragging = false;

    public void OnBeginDrag(PointerEventData eventData)
    {
        AudioMgr.Instance.PlayAudio(AudioType.点击卡片, true);
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGameEnd)
        {

            PropertyMgr.Instance.StartPlaceProperty();
            isDragging = true;

        }
    }
    /// <summary>
    /// Left empty, but Unity's EventSystem delivers begin and end drag events only to objects that
    /// also implement IDragHandler.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;
        // canPlace is from the last Update; PlaceProperty checks again and, if that fails, cancels.
        if (PropertyMgr.Instance.isPlacing)
        {
            if (PropertyMgr.Instance.canPlace)
            {
                PropertyMgr.Instance.PlaceProperty();
            }
            else
            {
                PropertyMgr.Instance.CancelPlace();

            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        AudioMgr.Instance.PlayAudio(AudioType.点击卡片, true);
    }

}
