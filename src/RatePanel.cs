/*
 * Opens the rate popup half a second after creation when RateManager allows it.
 */
using DG.Tweening;
using UnityEngine;

public class RatePanel : MonoBehaviour
{
    public Transform panel;

    void Awake()
    {
        if (RateManager.Instance.ShouldShowRatePanel)
        {
            Invoke("Show", 0.5f);
        }
    }

    public void Show()
    {
        SfxManager.Instance.NewItemSound.Play();

        panel.gameObject.SetActive(true);

        Curtain.Instance.ShowCurtain();

        // Showing the popup counts as a refusal up front, so closing without rating needs no extra
        // call.
        RateManager.Instance.RateDenied();
    }

    public void Hide()
    {
        panel.gameObject.SetActive(false);

        Curtain.Instance.HideCurtain();
    }

    public void Rate()
    {
        RateManager.Instance.Rate();

        Hide();
    }


}
