/*
 * Counts a jackpot value up on screen. Each frame it polls SetJackpot.GetJackpotValue for type,
 * and when the value differs it restarts a linear tween from the displayed number to the new one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SetValue : MonoBehaviour
{
    public string type;
    public float nextValue;

    public TMP_Text textValue;
    float animationDuration = 0.5f;
    double JackpotValueNow, JackpotValueOld, animatedValue;
    float timer;
    bool valueChanged;

    public void SetJackpotText(double value)
    {
        // A repeated zero restarts the tween only when none is running, so an initial zero is
        // still written.
        if (JackpotValueNow != value || (value == 0 && !valueChanged))
        {
            JackpotValueNow = value;
            LerpChange();
        }
    }
    void LerpChange() 
    {
        timer = 0;
        valueChanged = true;
        JackpotValueOld = animatedValue;
    }
    void Update()
    {
        var jackpotValue = SetJackpot.GetJackpotValue(type);
        SetJackpotText(jackpotValue);

        if (valueChanged)
        {
            if (timer < 1)
            {
                // The first tween runs 0.5 seconds; after it completes, animationDuration becomes
                // 180, so later changes take three minutes.
                timer += Time.deltaTime / animationDuration;
                animatedValue = JackpotValueOld + (JackpotValueNow - JackpotValueOld) * timer;
                textValue.text = animatedValue.ToString("n2");
            }
            else
            {
                // The last step may push timer past 1, so the exact target is written here.
                valueChanged = false;
                animatedValue = JackpotValueNow;
                JackpotValueOld = JackpotValueNow;
                textValue.text = JackpotValueOld.ToString("n2");
                animationDuration = 180;
            }
        }
    }
    public void TextNow()
    {
        // Shows nextValue in the same "n2" form as the count-up.
        textValue.text = nextValue.ToString("n2");
    }
}
