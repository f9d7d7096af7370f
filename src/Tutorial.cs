/*
 * Runs a one-time guided tutorial that points an on-screen hand at each step the player must take.
 * The coroutine hides the header and bottom HUD, drops two pooled boxes onto two set tiles, and
 * pulses the hand over each box until that box deactivates. It then slides the hand between the
 * weapons found on those tiles while both stay active. Finally it shows the box button and pulses
 * the hand on it until the highest weapon tier reaches 3, then restores the HUD.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {
    
    public GameObject Hand;
    public GameObject HeaderShadow;
    public GameObject Header;
    public GameObject BottomHUD;
    public GameObject BoxButton;
    public GameObject BoxButtonImage;
    public Tile FirstTile;
    public Tile SecondTile;

    // Start is called before the first frame update
    void Start() {
        // The tutorial only runs when no pooled weapon is active and CaseNumber is 0.
        if (AbstractPool<Weapon>.Instance.ActiveElements().Count < 1 && GlobalManager.Instance.CaseNumber == 0) {
            StartCoroutine(TutorialCoroutine());
        }
    }

    IEnumerator TutorialCoroutine() {
        yield return null;
        HeaderShadow.SetActive(false);
        Header.SetActive(false);
        BottomHUD.SetActive(false);
        BoxButton.SetActive(false);
        // Both boxes are taken from the pool up front; a box whose tile is already occupied is
        // never dropped.
        var Box1 = AbstractPool<Box>.Instance.Next();
        var Box2 = AbstractPool<Box>.Instance.Next();
        Weapon Weapon1 = null;
        Weapon Weapon2 = null;
        yield return null;
        
        if (!FirstTile.IsOccupied) {
            Box1.DropOn(FirstTile, 0);
            yield return new WaitForSeconds(0.5f);
            Hand.transform.DOKill();
            // The hand is placed in screen coordinates, so the box's world position is projected
            // through the main camera first.
            Hand.transform.position = Camera.main.WorldToScreenPoint(Box1.transform.position);
            Debug.LogFormat("Box1 {0}. WorldToScreen {1}. Hand {2}", Box1.transform.position, Camera.main.WorldToScreenPoint(Box1.transform.position), Hand.transform.position);
            Hand.gameObject.SetActive(true);
            var mySequence = DOTween.Sequence();
            mySequence.Append(Hand.gameObject.transform.DOScale(Vector3.one * 0.9f, 0.3f).SetEase(Ease.InOutQuad));
            mySequence.Append(Hand.gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InOutQuad));
            // Each pulse shrinks the hand to 0.9 scale over 0.3 s and grows it back over 0.3 s,
            // repeating forever after a 0.6 s delay.
            mySequence.SetDelay(0.6f);
            mySequence.SetLoops(-1, LoopType.Restart);
            // Polls once per frame; the box object going inactive ends this step.
            while (Box1.gameObject.activeSelf) {
                yield return null;
            }
            Hand.gameObject.SetActive(false);
            // Kill(true) completes the sequence before stopping it, so the hand's scale ends back
            // at 1.
            mySequence.Kill(true);
        }
        
        yield return null;

        if (!SecondTile.IsOccupied) {
            Box2.DropOn(SecondTile, 0);
            yield return new WaitForSeconds(0.5f);
            Hand.transform.DOKill(true);
            yield return null;
            Hand.transform.position = Camera.main.WorldToScreenPoint(Box2.transform.position);
            Debug.LogFormat("Box2 {0}. WorldToScreen {1}. Hand {2}", Box2.transform.position, Camera.main.WorldToScreenPoint(Box2.transform.position), Hand.transform.position);
            Hand.gameObject.SetActive(true);
            // The position is set again after activation, using the same projection as before.
            Hand.transform.position = Camera.main.WorldToScreenPoint(Box2.transform.position);
            var mySequence = DOTween.Sequence();
            mySequence.Append(Hand.gameObject.transform.DOScale(Vector3.one * 0.9f, 0.3f).SetEase(Ease.InOutQuad));
            mySequence.Append(Hand.gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InOutQuad));
            mySequence.SetDelay(0.6f);
            mySequence.SetLoops(-1, LoopType.Restart);
            while (Box2.gameObject.activeSelf) {
                yield return null;
            }
            Hand.gameObject.SetActive(false);
            mySequence.Kill(true);
        }
        // Each tile's occupant is used only if it is a Weapon; if either is missing, the drag hint
        // is skipped.
        if (FirstTile.IsOccupied) {
            Weapon1 = FirstTile.GetOccupied() as Weapon;
        }
        if (SecondTile.IsOccupied) {
            Weapon2 = SecondTile.GetOccupied() as Weapon;
        }

        if (Weapon1 != null && Weapon2 != null) {
            // Each pass resets the scale, starts the hand on the first weapon, moves it to the
            // second over 1 s, then hides it for 0.2 s. The passes stop as soon as either weapon
            // deactivates.
            while (Weapon1.gameObject.activeSelf && Weapon2.gameObject.activeSelf) {
                Hand.transform.DOKill();
                Hand.transform.localScale = Vector3.one;
                Vector2 pos1 = Camera.main.WorldToScreenPoint(Weapon1.transform.position);
                Vector2 pos2 = Camera.main.WorldToScreenPoint(Weapon2.transform.position);
                Hand.transform.position = pos1;
                Hand.transform.DOMove(pos2, 1f).OnStart(()=>Hand.gameObject.SetActive(true));
                yield return new WaitForSeconds(1f);
                Hand.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.2f);
            }
        }
        
        yield return new WaitForSeconds(1f);
        BoxButton.SetActive(true);
        Hand.transform.DOKill(true);
        Hand.transform.localScale = Vector3.one;
        Hand.transform.position = BoxButtonImage.transform.position;
        // A yoyo loop swings the scale between 1 and 0.9 indefinitely, including while the hand is
        // hidden.
        Hand.transform.DOScale(Vector3.one * 0.9f, 0.3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        while (LevelManager.Instance.MaxWeaponTier < 3) {
            yield return null;
            // The hand shows only while fewer than 2 boxes are active and the ground manager
            // allows a drop; for example, with 2 boxes active it stays hidden.
            Hand.gameObject.SetActive(AbstractPool<Box>.Instance.ActiveElements().Count < 2 && GroundManager.Instance.CanDropBox());
        }
        Hand.gameObject.SetActive(false);
        HeaderShadow.SetActive(true);
        Header.SetActive(true);
        BottomHUD.SetActive(true);
    }
}
