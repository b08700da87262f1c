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
        // Reads quaternion components as if they were angles, so the start angles are not degrees.
        transform.DORotate(new Vector3(transform.rotation.x, transform.rotation.y, transform.rotation.z + angle), speed, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Flash);
    }
}
