/*
 * When the display's current resolution text contains 1280 x 720, Start resizes and moves the
 * score panel and both message texts to fixed values. Any other resolution keeps the scene layout.
 */
using DG.Tweening;
using UnityEngine;

public class AdjustToResolution : MonoBehaviour
{
    public RectTransform ScorePanel;
    public RectTransform textMessage;
    public RectTransform textMessage2;

    public void Start()
    {
        if (Screen.currentResolution.ToString().Contains("1280 x 720")) 
        {
            ScorePanel.sizeDelta = new Vector2(1504.079f, 322.69f);
            ScorePanel.transform.localPosition = new Vector2(-5, -121);
            textMessage.transform.localPosition = new Vector2(-23.21001f, -394.9999f);
            textMessage2.transform.localPosition = new Vector2(-16, -498);
        }
    }
}
