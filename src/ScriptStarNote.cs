/*
 * Sends a star upward toward a random point while it spins, accelerates and shrinks, and destroys
 * it when its scale drops below 0.2. Unlike ScriptStar, it always starts at full size and its step
 * is not scaled by screen height.
 */
using System;
using UnityEngine;

public class ScriptStarNote : MonoBehaviour
{
    Vector3 rotationEuler;
    Vector3 DesPos;
    Vector3 StartPos;
    float acce;
    float tocdoquay;
    float speed;
    float dolon;
    int huongquay;
    // Start is called before the first frame update
    void Start()
    {
        StartPos = transform.position;
        speed = 1;
        acce = 50;
        DesPos = transform.position;
        DesPos.x += UnityEngine.Random.Range(-Screen.currentResolution.height / 4, Screen.currentResolution.height / 4);
        DesPos.y += Screen.currentResolution.height / 2 + UnityEngine.Random.Range(0, Screen.currentResolution.height / 4);
        // Integer Range(0, 2) yields 0 or 1, choosing the spin direction; each frame turns a fixed
        // angle, whatever the frame time.
        huongquay = UnityEngine.Random.Range(0, 2);
        tocdoquay = UnityEngine.Random.Range(0.3f, 0.6f);
    }

    // Update is called once per frame
    void Update()
    {
        if (huongquay == 0)
        {
            transform.Rotate(new Vector3(0, 0, -1) * tocdoquay, Space.World);
        }
        else
        {
            transform.Rotate(new Vector3(0, 0, 1) * tocdoquay, Space.World);
        }
        transform.position = Vector3.MoveTowards(transform.position, DesPos, speed * Time.deltaTime);
        speed += acce * Time.deltaTime;
        // Full size at the start and 0 at the target's height, so halfway up the scale is 0.5.
        transform.localScale = new Vector3((DesPos.y - transform.position.y) / (DesPos.y - StartPos.y), (DesPos.y - transform.position.y) / (DesPos.y - StartPos.y), 1);
        if (transform.localScale.x < 0.2f)
        {
            Destroy(gameObject);
        }
    }
}
