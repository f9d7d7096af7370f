using DG.Tweening;
using UnityEngine;

// You can find more info about Sequences on the DOTween Information guide (online at http://dotween.demigiant.com/getstarted.php)
public class Sequences : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// Move and rotate run together for 1s, then scale for 1s. Duration() is 2 when the X move is
    /// inserted at 0, so it spans the whole sequence. An even number of yoyo loops ends at the
    /// start state.
    /// </summary>
    void Start()
    {
        // Sequence animation
        Sequence mySequence = DOTween.Sequence();
        // Add a movement tween at the beginning
        mySequence.Append(target.DOMoveY(2, 1));
        // Add a rotation tween running together with the movement
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        // Append a scale tween
        mySequence.Append(target.DOScaleY(0.2f, 1));
        // Insert a relative X movement tween at the start of the Sequence
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
       
        // Finally, set the Sequence to loop four times
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
