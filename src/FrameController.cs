/*
 * Shows one jackpot frame. Its title comes from SetJackpot.jackpotTitles, and its value is polled
 * each frame from SetJackpot.GetJackpotValue and counted up to the new amount. A change restarts a
 * linear tween from the number currently on screen. The public setters swap fonts, texture and
 * material, and AdjustPosition applies layout offsets chosen by SetBackground.background and the
 * number of titles.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FrameController : MonoBehaviour
{
    public TMP_Text textTitle, textValue;
    public RawImage rawImage;
    public string type;
    public int orderTitle;
    public float nextValue;

    float animationDuration = 0.5f;
    double JackpotValueNow, JackpotValueOld, animatedValue;
    float timer;
    bool valueChanged;

    void Start()
    {
        // orderTitle is 1-based: frame 1 reads element 0, so it must be at least 1 here.
        textTitle.text = SetJackpot.jackpotTitles[orderTitle - 1];
    }
    public void SetJackpotText(double value)
    {
        // A zero value equal to the target restarts the tween only once the last one finished, so a
        // first zero is shown too.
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
        // Starting from animatedValue rather than the old target means an interrupted count
        // resumes from the displayed number.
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
                // timer runs from 0 to 1. With the first duration of 0.5 seconds, going from 100
                // to 200, a frame at timer 0.25 shows 125.00.
                timer += Time.deltaTime / animationDuration;
                animatedValue = JackpotValueOld + (JackpotValueNow - JackpotValueOld) * timer;
                // The n2 format gives thousands separators and two decimals, following the current
                // culture.
                textValue.text = animatedValue.ToString("n2");
            }
            else
            {
                // The final step can carry timer past 1; this branch then writes the exact target.
                valueChanged = false;
                animatedValue = JackpotValueNow;
                JackpotValueOld = JackpotValueNow;
                textValue.text = JackpotValueOld.ToString("n2");
                // Only the first count-up after start takes half a second; every later change
                // takes 180 seconds.
                animationDuration = 180;
            }
        }
    }
    public void TextNow()
    {
        // Shows the current value at once, in the same "n2" form as the count-up.
        textValue.text = JackpotValueNow.ToString("n2");
    }
    public void SetFontTitle(TMP_FontAsset font)
    {
        textTitle.font = font;
    }
    public void SetFontValue(TMP_FontAsset font)
    {
        textValue.font = font;
    }
    public void SetTexture(Texture texture)
    {
        rawImage.texture = texture;
    }
    public void SetMaterial(Material material)
    {
        rawImage.material = material;
    }
    public void AdjustPosition(int amountTitles)
    {
        // The oeste or ruleta layout is applied first, then the default rule, which for oeste with
        // two titles still moves frame 2.
        if (SetBackground.background.Equals("oeste"))
        {
            AdjustPositionFrameOeste();
        } 
        else if(SetBackground.background.Equals("ruleta"))
        {
            AdjustPositionRuleta();
        }
        AdjustPositionDefault(amountTitles); 
    }
    void AdjustPositionDefault(int amountTitles)
    {
        // With exactly two titles outside ruleta, only frame 2 moves, to anchored position 960,
        // -769; other frames keep the scene layout.
        if (amountTitles == 2 && !SetBackground.background.Equals("ruleta"))
        {
            RectTransform positionFrame = GetComponent<RectTransform>();
            switch (orderTitle)
            {
                case 2:
                    positionFrame.anchoredPosition = new Vector3(960, -769);
                    break;
            }
        }
    }
    void AdjustPositionFrameOeste()
    {
        switch (orderTitle)
        {
            case 2:
                textValue.transform.localPosition = new Vector2(62.0611f, -6.2542f);
                textValue.rectTransform.sizeDelta = new Vector2(765.3851f, 168.7579f);
                break;
            case 3:
                textValue.transform.localPosition = new Vector2(30.0391f, 0);
                textValue.rectTransform.sizeDelta = new Vector2(500.5637f, 127.0034f);
                break;
        }
    }
    void AdjustPositionRuleta()
    {
        // The ruleta layout hides the title text and places each of frames 1 to 3 at its own
        // anchor.
        textTitle.gameObject.SetActive(false);
        RectTransform positionFrame = GetComponent<RectTransform>();
        switch (orderTitle)
        {
            case 1:
                positionFrame.anchoredPosition = new Vector3(960, -275);
                textValue.transform.localPosition = new Vector2(273.1034f, -22.6946f);
                textValue.rectTransform.sizeDelta = new Vector2(946.6378f, 194.559f);
                break;
            case 2:
                positionFrame.anchoredPosition = new Vector3(1223, -636);
                textValue.transform.localPosition = new Vector2(199.8594f, -8.980993f);
                textValue.rectTransform.sizeDelta = new Vector2(684.5529f, 168.5365f);
                break;
            case 3:
                positionFrame.anchoredPosition = new Vector3(1405, -919);
                textValue.transform.localPosition = new Vector2(147f, 2.5518f);
                textValue.rectTransform.sizeDelta = new Vector2(491.825f, 133.3236f);
                break;
        }
    }
}
