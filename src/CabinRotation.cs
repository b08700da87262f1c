/*
 * Keeps the object's orientation steady while its parent turns: each frame it applies the inverse
 * of the parent's local rotation change since the last frame.
 */
using UnityEngine;

public class CabinRotation : MonoBehaviour
{
    private Quaternion lastParentRotation;

    private void Start()
    {
        lastParentRotation = transform.parent.localRotation;
    }

    private void Update()
    {
        transform.localRotation = Quaternion.Inverse(transform.parent.localRotation) * lastParentRotation * transform.localRotation;

        lastParentRotation = transform.parent.localRotation;
    }
}
