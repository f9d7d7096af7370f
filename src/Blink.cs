/*
 * Fades the attached TextMeshPro text back and forth in an endless yoyo loop while the object is
 * enabled, and kills that tween on disable.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class Blink : MonoBehaviour
{
    TextMeshProUGUI text = null;
    private void OnEnable()
    {
        text = GetComponent<TextMeshProUGUI>();
        text.DOFade(-0.2f, 0.6f).SetEase(Ease.InQuart).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        text.DOKill(true);
    }

    private void Hide()
    { 

    }

    private void Show()
    {
    
    }
}
