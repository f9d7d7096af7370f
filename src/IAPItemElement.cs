/*
 * Holds UI references for one store entry; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IAPItemElement : MonoBehaviour {

    public Image WeaponImage;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Desctiprion;
    public TextMeshProUGUI Price;
    public Button BuyButton;
}
