/*
 * ShowCoins_2_ starts a coroutine that moves this object in a straight line between the two
 * objects and then destroys it. Start(float) only sets a uniform scale.
 */
using System.Collections;
using UnityEngine;

// The coins that fly from one object to another when money arrives, then go away.
public class CoinAnim : MonoBehaviour
{
    private const float FlyTime = 0.8f;

    public GameObject from;

    public GameObject to;

    public void Start(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void ShowCoins_2_()
    {
        StartCoroutine(FlyCoins());
    }

    private IEnumerator FlyCoins()
    {
        // Both positions are read once, so a target that moves is not followed.
        Vector3 start = from.transform.position;
        Vector3 end = to.transform.position;
        // t advances by the frame's share of FlyTime, so the flight lasts about 0.8 seconds at any
        // frame rate, which is about 48 frames at 60 fps.
        for (float t = 0f; t < 1f; t += Time.deltaTime / FlyTime)
        {
            transform.position = Vector3.Lerp(start, end, t);
            yield return null;
        }
        // The object snaps exactly to the end, because the loop stops before t reaches 1.
        transform.position = end;
        Destroy(gameObject);
    }
}
