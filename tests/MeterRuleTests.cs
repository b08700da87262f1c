/*
 * Checks SetJackpot's rules for accepting a new meter value and for the prize flag, and
 * FrameController's count-up timing. The first two call the statics directly with no scene loaded.
 * The third builds its own scene through Harness.Scene and reads the frame's texts as time runs.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

public class MeterRuleTests
{
    [Fact]
    public void ARiseAndADropOfMoreThanTenAreTakenButASmallerDropIsIgnored()
    {
        SetJackpot.SetJackpotValue("super-jackpot", 1000);

        // Each value is compared with the stored 1000: 1001 is a rise, 989 a drop of 11 and 990 a
        // drop of only 10. The asserts on 989 and 990 pass together only if these calls leave 1000
        // stored.
        Assert.True(SetJackpot.WasValueUpdated("super-jackpot", 1001));
        Assert.True(SetJackpot.WasValueUpdated("super-jackpot", 989));
        Assert.False(SetJackpot.WasValueUpdated("super-jackpot", 990));
        Assert.False(SetJackpot.WasValueUpdated("super-jackpot", 1000));
    }

    [Fact]
    public void APrizeInAnyLinkMakesThePrizeActive()
    {
        SetJackpot.UpdatePrizeStatus(new List<bool> { false, true, false });
        Assert.True(SetJackpot.isPrizeActive);

        SetJackpot.UpdatePrizeStatus(new List<bool> { false, false, false });
        Assert.False(SetJackpot.isPrizeActive);
    }

    [Fact]
    public void AFrameCountsUpInHalfASecondFirstAndOverThreeMinutesAfter()
    {
        FrameController frame = null;
        Harness.Scene(() =>
        {
            // Made with a RectTransform, which the frame component is given alongside the two text
            // objects.
            frame = new GameObject("Frame", typeof(RectTransform)).AddComponent<FrameController>();
            frame.textTitle = new GameObject("Title").AddComponent<TextMeshProUGUI>();
            frame.textValue = new GameObject("Value").AddComponent<TextMeshProUGUI>();
            frame.type = "mini-jackpot";
            frame.orderTitle = 3;
            // orderTitle 3 picks the third title, MINI JACKPOT.
            SetJackpot.jackpotTitles.AddRange(new[] { "SUPER JACKPOT", "JACKPOT BANCA", "MINI JACKPOT" });
            SetJackpot.SetJackpotValue("mini-jackpot", 1000);
        });

        Harness.Run(0.2f);
        Assert.Equal("MINI JACKPOT", frame.textTitle.text);
        // At 0.2 s of the 0.5 s first count the value reads 500, i.e. 1000 × 0.2 / 0.5, a straight
        // line from zero.
        Assert.Equal(500.0.ToString("n2"), frame.textValue.text);
        Harness.Run(0.3f);
        Assert.Equal(1000.0.ToString("n2"), frame.textValue.text);

        SetJackpot.SetJackpotValue("mini-jackpot", 1090);
        Harness.Run(90);
        // A rise of 90 spread over three minutes reads 1000 + 90 × 90 / 180 = 1045 at the 90 s
        // mark, and the full 1090 once 180 s have passed.
        Assert.InRange(double.Parse(frame.textValue.text), 1044, 1046);
        Harness.Run(90.1f);
        Assert.Equal(1090.0.ToString("n2"), frame.textValue.text);
    }
}
