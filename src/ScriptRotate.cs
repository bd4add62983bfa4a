/*
 * Runs a three-second countdown on the guide screen while this object spins at 50 degrees per
 * second. Each elapsed second steps t, showing 3, 2 and 1 with a ding, then "Go!" with the second
 * sound, after which ScriptPlay1.ButtonPlay starts play. Objects tagged Guides pulse on each step.
 * Nothing happens unless the saved "Try" value is 0 and CanvasGuide's canvas is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptRotate : MonoBehaviour
{
    
    Text TextDemNguoc;
    GameObject[] gos;
    ScriptPlay1 SC;
    Canvas canGuide;
    float duration;
    /// <summary>
    /// Starts at 4 so the first step, one second in, shows 3.
    /// </summary>
    private int t = 4;
    AudioSource DingSound, GoSound;
    AudioSource[] AuS;
    bool kiemtraTry;
    void Start()
    {

        gos = GameObject.FindGameObjectsWithTag("Guides");
        SC = GameObject.Find("Main Camera").GetComponent<ScriptPlay1>();

        canGuide = GameObject.Find("CanvasGuide").GetComponent<Canvas>();
        TextDemNguoc = GameObject.Find("TextDemNguoc").GetComponent<Text>();
        // Needs at least two AudioSources on this object: index 0 is the ding and index 1 the go
        // sound.
        AuS = GetComponents<AudioSource>();
        DingSound
            = AuS[0];
        GoSound
            = AuS[1];
        // GetInt returns 0 for a missing key, so the countdown also runs when Try was never saved.
        if (PlayerPrefs.GetInt("Try") == 0)
        {
            kiemtraTry = true;
        }
        else
        {
            kiemtraTry = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(kiemtraTry)
        {
            transform.Rotate(-Vector3.forward, 50 * Time.deltaTime);
            if (canGuide.enabled)
            {
                duration += Time.deltaTime;
                if (duration > 1)
                {
                    duration = 0;
                    t--;
                    if (t > 0)
                    {
                        TextDemNguoc.text = t.ToString();
                        DingSound.Play();
                    }
                    else
                    {
                        GoSound.Play();
                        TextDemNguoc.text = "Go!";
                    }
                }

                // Once t reaches 0, play starts after "Go!" has been shown for 0.9 s.
                if (t == 0 && duration > 0.9f)
                {
                    SC.ButtonPlay();
                }
                foreach (GameObject go in gos)
                {
                    if (t < 4)
                    {
                        // Pulse after each step: scale 1 + 2·duration grows to 1.2 by 0.1 s, then
                        // 1.4 − 2·duration shrinks back to 1.0 by 0.2 s, so 0.05 and 0.15 both
                        // give 1.1; a frame at exactly 0.1 leaves the scale as it was.
                        if (duration < 0.1f)
                        {
                            go.transform.localScale = new Vector3(1+2 * duration, 1+2 * duration, 1);
                        }
                        else if (duration > 0.1f && duration < 0.2f)
                        {
                            go.transform.localScale = new Vector3(1.4f -2 * duration, 1.4f - 2 * duration, 1);
                        }
                    }
                }

            }
        }
        
    }
}
