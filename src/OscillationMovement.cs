/*
 * Moves the object back and forth forever along x (when leftRight is set) or y, between its start
 * position and a point oscillationTrayectory further on. Each leg takes oscillationSeconds; x 10
 * with a trajectory of 5 swings between 10 and 15.
 */
using UnityEngine;
using DG.Tweening;

public class OscillationMovement : MonoBehaviour
{
    public bool leftRight;
    public float oscillationTrayectory;
    public float oscillationSeconds;
    private Tween myTween;

    private Vector3 finalPositionHorizontal;
    private Vector3 finalPositionVertical;
    
    void Start()
    {
        finalPositionHorizontal = new Vector3(transform.position.x + oscillationTrayectory, transform.position.y, transform.position.z);
        finalPositionVertical = new Vector3(transform.position.x, transform.position.y + oscillationTrayectory, transform.position.z);
        
        if (leftRight) {     
            myTween = transform.DOMove(finalPositionHorizontal, oscillationSeconds).SetLoops(-1, LoopType.Yoyo);       
        } else {
            myTween = transform.DOMove(finalPositionVertical, oscillationSeconds).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
