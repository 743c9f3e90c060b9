/*
 * Card in the role selection grid. Clicking a selectable card adds its config to the UI manager's
 * chosen list and generates a hand card; pressing and releasing show and hide the role detail.
 * CardColor paints the card green when a config with the same roleName is in the chosen list and
 * white otherwise, and the hand card's removal calls it again.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class RoleChooseCardCo : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler
{
    #region 标记变量
    public Image Img;
    
    public RoleAbConf roleAbConf;
    public GameObject banImg;
    public bool isBan;
    public bool canSelect;
    #endregion
    void Update()
    {
        
    }

    public void Init()
    {
        Img.sprite = roleAbConf.roleImg;
        CardColor();
        // Banned cards show the ban image and become unselectable; unbanned cards keep whatever
        // canSelect already holds.
        if (isBan)
        {
            banImg.SetActive(true);
            canSelect = false;
        }
        else
        {
            banImg.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
    
    /// <summary>
    /// 选定卡片向选定卡片栏拉取
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (canSelect)
        {
            Selected();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        CardIn();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CardOut();
    }

    public void CardIn()
    {
        UIMgr.Instance.SetRoleDetailCard(roleAbConf);
    }

    public void CardOut()
    {
        UIMgr.Instance.roleDetailCardShow = false;
    }

    public void Selected()
    {
        // Duplicates are rejected by roleName and the chosen list is capped at 14, so a fifteenth
        // pick does nothing.
        if (!UIMgr.Instance.roleAbConfList.Any(_conf => _conf.roleName == roleAbConf.roleName)&&UIMgr.Instance.roleAbConfList.Count<14)
        {
            UIMgr.Instance.roleAbConfList.Add(roleAbConf);
            UIMgr.Instance.GenRoleCard(roleAbConf,false);
            AudioMgr.Instance.PlayAudio(AudioType.点击卡片, true);
            CardColor();
        }
    }

    public void CardColor()
    {
        if (UIMgr.Instance.roleAbConfList.Any(_conf => _conf.roleName == roleAbConf.roleName))
        {
            GetComponent<Image>().color = Color.green;
        }
        else
        {
            GetComponent<Image>().color = Color.white;
        }
    }
}
