/*
 * Plain holder for a card's image, name text and type string, with no behaviour.
 */
using UnityEngine.UI;
using UnityEngine;

public class SimpleCardCo:MonoBehaviour
{
    public Image Img;
    public Text nameText;
    public string cardType;
}
