/*
 * A persistent popup that promotes another game. ShowPanel opens it with a curtain fade and
 * HidePanel closes it. OpenMarket records the visit through OtherGamesManager, which stops future
 * prompts, and then closes the popup. Later copies destroy themselves, so Instance keeps the
 * first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OtherGamesPanel : MonoBehaviour
{
    public static OtherGamesPanel Instance;

    public Image CurtainImage;

    public GameObject Panel;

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

    public void ShowPanel()
    {
        Panel.SetActive(true);

        ShowCurtain();
    }

    public void HidePanel()
    {
        HideCurtain();

        Panel.SetActive(false);
    }

    public void OpenMarket()
    {
        OtherGamesManager.OpenReactorMarket();
        HidePanel();
    }

    public void ShowCurtain()
    {
        // The colour tween lasts 0.2 seconds; showing eases out and hiding eases in.
        CurtainImage.DOColor(VisibleColor, .2f).SetEase(Ease.OutQuad);
    }

    public void HideCurtain()
    {
        CurtainImage.DOColor(NotVisibleColor, .2f).SetEase(Ease.InQuad);
    }
}
