/*
 * Mirrors the object each time its movement along one axis reverses. It tracks the furthest x
 * (when leftRight is set) or y reached in the current direction. On the first step back, it
 * rotates 180 degrees about y or x and starts tracking the other way.
 */
using UnityEngine;

public class FlipImage : MonoBehaviour
{
    private bool ascending = true;
    public bool leftRight;
    private float currentMovement;
    private float initialposX;
    private float initialposY;

    private void Start()
    {
        initialposX = this.gameObject.transform.position.x;
        initialposY = this.gameObject.transform.position.y;
        // Movement is taken to start out increasing, since ascending begins true.
        currentMovement = leftRight ? initialposX : initialposY;
    }

    private void Update()
    {
        if (leftRight)
        {
            ShowUpsideDown(transform.position.x, new Vector3(0, 180, 0));
        }else
        {
            ShowUpsideDown(transform.position.y, new Vector3(180, 0, 0));
        }    
    }
    private void ShowUpsideDown(float side, Vector3 flipRotation)
    {
        if (ascending)
        {
            // Tracks the signed coordinate; a frame without change is no reversal.
            if (side > currentMovement)
            {
                currentMovement = side;
            }
            else if (side < currentMovement)
            {
                // For x values 0, 1, 2, 1.5 the flip happens at 1.5, and further decreases then
                // update the tracked value.
                ascending = false;
                transform.Rotate(flipRotation);
            }
        }
        else
        {
            if (side < currentMovement)
            {
                currentMovement = side;
            }
            else if (side > currentMovement)
            {
                ascending = true;
                transform.Rotate(flipRotation);
            }
        }
    }
}
