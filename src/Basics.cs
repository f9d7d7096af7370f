using DG.Tweening;
using UnityEngine;

// You can find info about Tweening Basics in the DOTween Information guide (online at http://dotween.demigiant.com/getstarted.php)
public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        // Recycling off, safe mode on, errors-only logging, set before any tween. SetRelative
        // below makes (-2,2,0) an offset, so each cube moves by it and yoyos back.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Cube A - loop - uses the DOTween shortcut (ShortcutExtensions.DOMove)
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Cube B - loop - same as cube A but using the full code to do a tween (DOTween.To)
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
