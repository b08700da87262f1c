/*
 * Runs the same per-frame count-up as the base class, but wraps every intermediate and final value
 * in fixed left and right strings; with both empty the output matches the base class.
 */
using System.Collections;
using UnityEngine;

namespace Jackpot.UI
{
    public class SetValueWithExtraText : SetValueJackpotWin
    {
        [Header("Extra text")]
        [SerializeField] protected string extraTextLeft = string.Empty;
        [SerializeField] protected string extraTextRight = string.Empty;

        protected override IEnumerator SetValueCor()
        {
            float t = 0;
            while (t <= duration)
            {
                t += Time.deltaTime;
                textScore.text = extraTextLeft + SetDotToNumber(Mathf.Lerp(0, nextValue, t / duration)) + extraTextRight;
                yield return new WaitForEndOfFrame();
            }
            textScore.text = extraTextLeft + SetDotToNumber(nextValue) + extraTextRight;
        }
    }
}
