/*
 * Finds the object tagged tagName once at start and tweens toward its position over 27 seconds,
 * snapping to whole values, then restarts from the start position forever.
 */
using UnityEngine;
using DG.Tweening;

public class LinearMovement : MonoBehaviour

{

    public string tagName;
    Vector3 target;
    Vector3 initialPosition;
    void Start()
    {
        initialPosition = this.transform.position;
        target = GameObject.FindGameObjectWithTag(tagName).GetComponent<RectTransform>().position;
        this.transform.DOMove(target, 27f, true).OnComplete(() => { this.transform.position = initialPosition; }).SetLoops(-1, LoopType.Restart);
    }
}
