/*
 * A floating text popup: Show sets position, color and text, then starts a coroutine. The
 * coroutine faces the camera, rises at speed, fades over the last fade_time seconds and returns
 * the popup to the pool under "Popup".
 */
using System.Collections;
using UnityEngine;

public class InGamePopup : MonoBehaviour
{
    public TextMesh text;
    public float TTL;
    public float speed;
    private Color color;
    public Transform MainCamera;

    private float special_ttl;

    public float fade_time = 1f;
    public void Show(Vector3 point, Color col, string val, float ttl = 0f)
    {
        transform.position = point;
        text.color = col;
        text.text = val;
        color = col;
        // A ttl of 0 falls back to the TTL field.
        special_ttl = ttl == 0f ? TTL : ttl;
        gameObject.SetActive(true);
        StartCoroutine("cr_Flash");
        text.GetComponent<Renderer>().sortingOrder = 10;
    }

    private IEnumerator cr_Flash()
    {
        float t = 0f;
        Color col = color;
        while (t < special_ttl)
        {
            transform.LookAt(MainCamera);
            // Only the yaw is kept, turned 180 degrees, so the text faces the camera upright.
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y + 180f, 0f);
            t += Time.deltaTime;
            transform.Translate(0f, speed * Time.deltaTime, 0f);

            // With a ttl of 3 and fade_time 1, alpha stays 1 until 2 s and is 0.5 at 2.5 s.
            col.a = t < special_ttl - fade_time ? 1f : (special_ttl - t) / fade_time;

            text.color = col;

            yield return null;
        }
        MonoPull.Instance.Return( gameObject, "Popup");
    }
}
