/*
 * A persistent curtain with a loading indicator and an optional caption. ShowLoading fades the
 * curtain in and, when given text, fades and bounces the caption into view. HideLoading stops any
 * caption tweens, fades both out and hides the indicator at once.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel Instance;
    
    public GameObject Loading;

    public Image CurtainImage;

    public Color VisibleColor;
    public Color NotVisibleColor;

    public Color TextVisible;
    public Color TextNotVisible;
    public TextMeshProUGUI Text;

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

    public void ShowLoading(string text="")
    {
        // Null or empty text hides the caption, so the default call shows only the curtain and the
        // indicator.
        if (!string.IsNullOrEmpty(text))
        {
            Text.text = text;
            Text.color = TextNotVisible;
            Text.enabled = true;

            Text.DOColor(TextVisible, .2f).SetEase(Ease.OutQuad);

            Text.transform.localScale = Vector3.zero;
            Text.transform.DOScale(1, .4f).SetEase(Ease.OutBounce);
        }
        else
        {
            Text.enabled = false;
        }

        Loading.SetActive(true);
        
        CurtainImage.DOColor(VisibleColor, .2f).SetEase(Ease.OutQuad);
    }

    public void HideLoading()
    {
        // Killing the running colour and scale tweens first stops a show animation from overriding
        // the fade-out.
        Text.DOKill();
        Text.transform.DOKill();

        Text.DOColor(TextNotVisible, .2f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            Text.enabled = false;
        });

        CurtainImage.DOColor(NotVisibleColor, .2f).SetEase(Ease.OutQuad);

        // The indicator turns off at once, while the curtain and caption keep fading for 0.2
        // seconds.
        Loading.SetActive(false);
    }

}
