/*
 * Drives a scrolling text banner. StartScrollTextMessage colours the band by theme and sizes the
 * message to its text. It then uses InvokeRepeating to restart a linear move of the container from
 * startPoint to hidePoint every scrollingTime seconds. While scrolling, Update adds a clone of the
 * message every 10 seconds, destroys clones that pass left of hidePoint and deactivates the
 * original there. CancelScrollTextMessage destroys the clones, stops the tween and the repeating
 * call, and resets positions.
 */
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextScroller : MonoBehaviour
{
    public static TextScroller Instance;
    [SerializeField] private TextMeshProUGUI message;
    public Image scrollingMessageBackground;
    private RectTransform messageTransform;
    [SerializeField] private List<Transform> messagesList = new List<Transform>();
    private Dictionary<string, Color32> scrollerBackgroundColors = new Dictionary<string, Color32>();

    public RectTransform canvas;

    private Vector3 finalScrollPosition;
    private Vector3 initialPosition;
    private float canvasWidth;
    private float scrollingTime;
    public bool scrolling = false;
    private float initialPositionScroll = 0;
    [SerializeField] private Transform hidePoint;
    [SerializeField] private Transform container;
    [SerializeField] private Transform startPoint;
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Keys are the theme names passed as backgroundName; the "default" entry is the fallback.
        scrollerBackgroundColors.Add("deporte",new Color32(197, 143, 45, 183));
        scrollerBackgroundColors.Add("desierto",new Color32(244, 229, 76, 183));
        scrollerBackgroundColors.Add("invierno",new Color32(26,153,126, 183));
        scrollerBackgroundColors.Add("vegas",new Color32(185, 6, 198, 183));
        scrollerBackgroundColors.Add("default", new Color32(66, 131, 160, 157));
        messageTransform = message.GetComponent<RectTransform>();
        canvasWidth = canvas.sizeDelta.x;
    }
    public void StartScrollTextMessage(string message, string backgroundName)
    {
        scrolling = true;
        scrollingMessageBackground.enabled = this.message.enabled = true;

        // A theme without its own band colour takes the default one.
        scrollingMessageBackground.color = scrollerBackgroundColors.ContainsKey(backgroundName) ? scrollerBackgroundColors[backgroundName] : scrollerBackgroundColors["default"];

        this.message.text = message;
        this.message.gameObject.SetActive(true);

        // Widens the message rect to the text's preferred width so the timing below accounts for
        // the whole message.
        messageTransform.sizeDelta = new Vector3(this.message.preferredWidth, messageTransform.sizeDelta.y);

        initialPositionScroll = canvas.sizeDelta.x + messageTransform.sizeDelta.x;
        messageTransform.localPosition = Vector3.zero;
        initialPosition = container.localPosition;
        // Duration grows with the distance: a canvas 1920 wide and a message 960 wide give (1920 +
        // 960) / 1920 * 15 = 22.5 seconds per pass.
        scrollingTime = initialPositionScroll / canvasWidth * 15;
        // The first pass starts at once, and each later pass starts as the previous move ends.
        InvokeRepeating("ScrollTextMessage", 0, scrollingTime);
    }
    public void ScrollTextMessage()
    {
        container.localPosition = startPoint.localPosition;
        // The start point is set in local space but the move targets hidePoint in world space;
        // snapping is on.
        container.DOMove(hidePoint.position,scrollingTime,true).SetEase(Ease.Linear);
    }
    public void CancelScrollTextMessage()
    {
        scrolling = false;
        foreach(Transform t in messagesList)
        {
            Destroy(t.gameObject);
        }
        messagesList.Clear();
        message.transform.position = startPoint.position;
        message.transform.rotation = startPoint.rotation;
        scrollingMessageBackground.enabled = message.enabled = false;
        // Kills the move before resetting the position, so a running tween cannot drag the
        // container away again.
        container.DOKill();
        container.localPosition = startPoint.localPosition;
        CancelInvoke("ScrollTextMessage");
    }
    float time = 0;
    private void Update()
    {
        if (scrolling)
        {
            time += Time.deltaTime;
            // While scrolling stops, time is held at 0, so the next start waits a full 10 seconds
            // before its first clone.
            if (time >= 10)
            {
                time = 0;
                GameObject m = Instantiate(message.gameObject);
                m.transform.position = startPoint.position;
                m.transform.rotation = startPoint.rotation;
                // Keeping the world position leaves the clone at startPoint, and from then on it
                // travels with the container.
                m.transform.SetParent(container,true);
                m.SetActive(true);
                messagesList.Add(m.transform);
            }
            // Iterates backwards so RemoveAt does not skip the element that shifts into the freed
            // index.
            for(int t = messagesList.Count-1;t>=0;t--)
            {
                if (messagesList[t].position.x < hidePoint.position.x)
                {
                    Destroy(messagesList[t].gameObject);
                    messagesList.RemoveAt(t);
                }
            }
            // The original is only deactivated, not destroyed, because later clones are copied
            // from it and the next start reactivates it.
            if (message.transform.position.x < hidePoint.position.x)
            {
                message.gameObject.SetActive(false);
            }
        }
        else
        {
            time = 0;
        }
    }
}
