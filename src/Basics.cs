/*
 * Moves two cubes back and forth forever with DOTween. cubeA uses the transform shortcut, and
 * cubeB uses a generic getter/setter tween of its position.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

         // SetRelative treats (-2, 2, 0) as an offset from the start position. A loop count of -1
         // repeats forever, and Yoyo reverses each pass.
         cubeA.DOMove(new Vector3(-2, 2, 0), 1)
          .SetRelative()
          .SetLoops(-1, LoopType.Yoyo);

        // A script/variable version of the above:
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1) // Same as Move
          .SetRelative()
          .SetLoops(-1, LoopType.Yoyo);
    }
}
