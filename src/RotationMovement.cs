/*
 * Turns the object by angle degrees around z over speed seconds with a flash ease, then snaps back
 * and repeats. With angle 360 and speed 4 it makes a full turn every 4 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class RotationMovement : MonoBehaviour
{

    [SerializeField]
    private float speed;
    [SerializeField]
    private float direction;
    [SerializeField]
    private float angle;

    void Start()
    {
        transform.DORotate(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + angle), speed, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Flash);
    }
}
