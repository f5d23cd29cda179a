using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start() {
        // Four yoyo loops end back at the start state.
        Sequence mySequence = DOTween.Sequence();
        // Add a movement tween at the beginning
        mySequence
          .Append(target.DOMoveY(2, 1))
          .Join(target.DORotate(new Vector3(0, 135, 0), 1)) // Also join a rotation tween with the first movement, so they will play together
          .Append(target.DOScaleY(0.2f, 1)) // Add a scale tween after the first tween
          .Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative()) // Also insert a movement tween that will last the whole sequence,
                               //no matter what its duration will be (even if it changes)
          .SetLoops(4, LoopType.Yoyo);
    }
}
