/*
 * Clicking an animal card while a game is running spawns a new animal on the current pasture and
 * records it in AnimalMgr. Start fills the card's text and image from animalConf. OnPointerClick
 * checks the game state and calls Selected, which builds a SimAnimal from the config, takes a
 * prefab instance from PoolMgr, wires its AnimalCo, and files the SimAnimal under its pasture's
 * group in AnimalMgr.Instance.animalList.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AnimalCardCo : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler,
    IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public AnimalConf animalConf;
    public Text animalText;
    public Image animalImg;

    public GameObject owner;
    // Start is called before the first frame update
    void Start()
    {
        animalText.text = animalConf.simAnimal.animalName;
        animalImg.sprite = animalConf.animalImg;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGameEnd)
        {
            Selected();
            // isDragging is set after a click and cleared again only by OnEndDrag.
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

    public bool isDragging;

    #region 点击卡片，生成动物
    public virtual void Selected()
    {
        // The state check is repeated here because Selected is public and virtual, so it can be
        // reached without going through OnPointerClick.
        if (!GameMgr.instance.isGameStarted || GameMgr.instance.isGameEnd)
        {
            return;
        }
        SimAnimal _sa = new SimAnimal(animalConf);
        GameObject _aniaml = PoolMgr.Instance.GetObj(GameResMgr.Instance.SimAnimalPrefabList(_sa.animalName));
        _aniaml.transform.parent = AnimalMgr.Instance.animalGo.transform;
        // The spawn sits one unit toward negative z from the current pasture's position.
        _aniaml.transform.position = AnimalMgr.Instance.pastureNow.transform.position + new Vector3(0,0,-1);
        _aniaml.GetComponent<AnimalCo>().simAnimal = _sa;
        _aniaml.GetComponent<AnimalCo>().pasture = AnimalMgr.Instance.pastureNow;
        _aniaml.GetComponent<AnimalCo>().simAnimal.animalGo = _aniaml;
        // Init runs last so that simAnimal, pasture and the back-reference animalGo are all set
        // before it reads them.
        _aniaml.GetComponent<AnimalCo>().Init();
        // Animals are grouped per pasture. The first group whose pasture is pastureNow gets the
        // new SimAnimal, and a new group is created only when none matches, so the Any check
        // guarantees FirstOrDefault finds a group.
        if (AnimalMgr.Instance.animalList.Any(_an => _an.pasture == AnimalMgr.Instance.pastureNow))
        {
            AnimalMgr.Instance.animalList
                .FirstOrDefault(_an => _an.pasture == AnimalMgr.Instance.pastureNow).animalList.Add(_sa);
        }
        else
        {
            AnimalMgr.Instance.animalList.Add(new PastureSimAnimal(AnimalMgr.Instance.pastureNow,new (){_sa}));
        }
    }
    #endregion
}
