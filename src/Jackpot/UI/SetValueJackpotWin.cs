/*
 * Counts a text label up from zero to the current jackpot prize over duration seconds, one step
 * per frame, then writes the exact value.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Jackpot.UI
{
    public class SetValueJackpotWin : MonoBehaviour
    {
        public float duration = 1f;
        protected float nextValue;
        [SerializeField] protected TMP_Text textScore;

        public void SetValueToText()
        {
            nextValue = SetJackpot.jackpotPrizeValue;
            StartCoroutine(SetValueCor());
        }

        protected virtual IEnumerator SetValueCor()
        {
            float t = 0;
            while (t <= duration)
            {
                t += Time.deltaTime;
                textScore.text = SetDotToNumber(Mathf.Lerp(0, nextValue, t / duration));
                yield return new WaitForEndOfFrame();
            }
            textScore.text = SetDotToNumber(nextValue);
        }

        protected string SetDotToNumber(float num)
        {
            // Groups thousands with the current culture's separator and turns a non-breaking-space
            // separator into a dot, so in such a culture 1234567 becomes 1.234.567.
            return string.Format("{0:#,0}", num).Replace('\u00A0', '.');
        }
    }
}
