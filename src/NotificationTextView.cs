/*
 * Counts lifeTime down, fades the text during the last 20% of it, and at zero raises REMOVE_TEXT
 * with itself so the notification controller destroys it; the early return stops the event from
 * being raised again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationTextView : MonoBehaviour {

    public float lifeTime;
    Text text;

    float twentyPercentMark;

    // Use this for initialization
    void Start () {
        text = GetComponent<Text>();
        twentyPercentMark = lifeTime * 0.2f;
	}

    // Update is called once per frame
    void Update()
    {
        if(lifeTime <= 0)
        {
            return;
        }

        lifeTime -= Time.deltaTime;
        if(lifeTime < twentyPercentMark)
        {
            // Alpha drops by 0.8 per second. With lifeTime 5 the fade starts at 1 s left, so a
            // starting alpha of 1 ends near 0.2.
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - (Time.deltaTime*0.8f));
        }
        if (lifeTime <= 0)
        {
            //send event with self
            EventManager.TriggerEvent(NotificationEventTypes.REMOVE_TEXT, this);
        }
    }
}
