/*
 * Randomly pulses an Animator bool. At start and after each random delay, a 30 percent check sets
 * the bool true for one second, then the method schedules itself again with Invoke.
 */
using System.Collections;
using UnityEngine;

public class BoolAnimationTrigger : MonoBehaviour
{
    int waitTime;
    public int secondsAnimateMin, secondsAnimateMax;
    Animator animator;
    public string boolAnimName;

    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        WaitForChangeAnimatorBool();
    }
    
    public void WaitForChangeAnimatorBool()
    {
        if (OkToChange())
        {
            animator.SetBool(boolAnimName, true);
            StartCoroutine(WaitToResetAnimator());
        }
        // The integer Range excludes its max, so min 5 and max 10 give delays of 5 to 9 seconds.
        waitTime = Random.Range(secondsAnimateMin, secondsAnimateMax);
        Invoke("WaitForChangeAnimatorBool", waitTime);
    }
    public IEnumerator WaitToResetAnimator()
    {
        yield return new WaitForSeconds(1);
        animator.SetBool(boolAnimName, false);
    }
    public bool OkToChange()
    {
        if (Random.Range(0, 10) >= 7) 
        {
            return true;
        }
        return false;
    }
}
