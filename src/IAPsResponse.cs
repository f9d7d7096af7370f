/*
 * Turns purchase events from Purchaser into on-screen feedback. A loading indicator shows while a
 * purchase starts, then a titled message panel reports success, failure, a detected hack or a
 * restore result. Each handler fades a curtain in, and HideResponsePanel fades it out and closes
 * the panel. The object survives scene loads, and a later copy destroys its own GameObject.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IAPsResponse : MonoBehaviour
{
    static IAPsResponse Instance;

    public GameObject Loading;

    public Image CurtainImage;

    public GameObject ResponsePanel;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;

    public Color VisibleColor;
    public Color NotVisibleColor;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start ()
    {
		// The handlers are anonymous and never removed, so they stay attached to Purchaser's
		// static events while the app runs.
		Purchaser.OnIAPDone += productName =>
		{
		    Loading.SetActive(false);
		    Title.text = "Success";
		    // The product name comes from Purchaser and appears on its own line under a fixed
		    // heading.
		    Description.text = "Purchased permanent\n" + productName;

		    ResponsePanel.SetActive(true);
            ShowCurtain();
		};
		
		Purchaser.OnIAPFailed += () =>
		{
		    Loading.SetActive(false);
		    Title.text = "purchase Failed";
		    Description.text = "Sorry, purchase failed";

		    ResponsePanel.SetActive(true);
            ShowCurtain();
        };

        Purchaser.OnIAPHacked += () =>
        {
            Loading.SetActive(false);
            Title.text = "purchase Failed";
            Description.text = "Hack attempt detected!\nContact us: support@caldevio.com";

            ResponsePanel.SetActive(true);
            ShowCurtain();
        };
		
		Purchaser.OnInitiatePurchase += () =>
		{
		    // Only the loading indicator and the curtain show here; the message panel appears when
		    // a result event arrives.
		    Loading.SetActive(true);
		    ShowCurtain();
		};
		
		Purchaser.OnIAPRestored += count =>
		{
		    Loading.SetActive(false);
		    Title.text = "Purchases Resotored";
		    Description.text = string.Format("Restored {0} purchases.",count);

		    ResponsePanel.SetActive(true);
            ShowCurtain();
        };
		
		Purchaser.OnIAPRestoreFailed += () =>
		{
		    Loading.SetActive(false);
		    Title.text = "Restore Failed";
		    Description.text = "Restore purchase failed.\nPlease try later.";

		    ResponsePanel.SetActive(true);
            ShowCurtain();
        };
    }

    public void HideResponsePanel()
    {
        HideCurtain();

        ResponsePanel.SetActive(false);
    }

    public void ShowCurtain()
    {
        // DOTween changes the image colour to VisibleColor over 0.2 seconds with an ease-out;
        // HideCurtain reverses it with an ease-in.
        CurtainImage.DOColor(VisibleColor, .2f).SetEase(Ease.OutQuad);
    }

    public void HideCurtain()
    {
        CurtainImage.DOColor(NotVisibleColor, .2f).SetEase(Ease.InQuad);
    }
}
