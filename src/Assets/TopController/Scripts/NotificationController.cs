/*
 * Animates a pop-up notification that removes itself: it opens vertically, stays for 2 s, then
 * closes and is destroyed about 3.6 s after Start. ChangeContent only swaps the text and can be
 * called at any point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationController : MonoBehaviour {

    [SerializeField]
    private Text contentText;
    // Use this for initialization
    void Start () {
        StartCoroutine(showNotification());
    }

    private IEnumerator showNotification()
    {
        // y scale starts at 0 so the tween grows it from flat; z stays -2 throughout.
        gameObject.transform.localScale = new Vector3(1, 0, -2);
        yield return new WaitForSeconds(0.4f);

        TweenScale twscale = TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1, 1, -2));
        twscale.onFinished.Clear();
        EventDelegate.Add(twscale.onFinished, hideNotification);
    }

    private void hideNotification()
    {
        StartCoroutine(autoHideNotification());
    }

    private IEnumerator autoHideNotification()
    {
        yield return new WaitForSeconds(2f);
        TweenScale twscale = TweenScale.Begin(this.gameObject, 0.4f, new Vector3(gameObject.transform.localScale.x, 0, -2));
        twscale.onFinished.Clear();
        // Destroy is delayed 1 s, past the 0.4 s closing tween.
        Destroy(this.gameObject, 1f);
    }

    public void ChangeContent(string newContent)
    {
        contentText.text = newContent;
    }
}
