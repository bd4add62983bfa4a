/*
 * Sends a star upward toward a random point while it spins, accelerates and shrinks, and destroys
 * it once it has nearly arrived. Size, drift, spin rate and spin direction are picked once in
 * Start.
 */
using System;
using UnityEngine;

public class ScriptStar : MonoBehaviour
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
        dolon = UnityEngine.Random.Range(0.5f, 1);
        StartPos = transform.position;
        speed = 1;
        acce = 50;
        DesPos = transform.position;
        // Integer Random.Range with an exclusive max: at height 1280 the sideways offset is
        // −320..319 and the rise is 640 plus 0..319.
        DesPos.x += UnityEngine.Random.Range(-Screen.currentResolution.height / 4, Screen.currentResolution.height / 4);
        DesPos.y += Screen.currentResolution.height / 2 + UnityEngine.Random.Range(0, Screen.currentResolution.height / 4);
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
        // Speed starts at 1 and gains 50 per second, and the step is scaled by height/1280 so it
        // grows with screen height.
        transform.position = Vector3.MoveTowards(transform.position, DesPos, speed * Time.deltaTime * Screen.currentResolution.height/1280);
        speed += acce * Time.deltaTime;
        // Scale is dolon times the share of the vertical distance still left. It starts at dolon
        // and reaches 0 at the target.
        transform.localScale = new Vector3(dolon*(DesPos.y - transform.position.y) / (DesPos.y - StartPos.y), dolon*(DesPos.y - transform.position.y) / (DesPos.y - StartPos.y), 1);
        if (transform.localScale.x < 0.2f)
        {
            Destroy(gameObject);
        }
    }
}
