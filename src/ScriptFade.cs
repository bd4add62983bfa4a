/*
 * Fades the Image on "ImageFade": BeginFade(1) darkens the screen over about a second and
 * BeginFade(-1) clears it. ScriptMenu and ScriptPlay1 load the next scene once alpha > 0.99.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptFade : MonoBehaviour
{
    public float alpha;
    int fadeDir;
    Image img;

    void Start()
    {
        img = GetComponent<Image>();
    }

    public void BeginFade(int direction)
    {
        fadeDir = direction;
    }

    // Update is called once per frame
    void Update()
    {
        alpha = Mathf.Clamp01(alpha + fadeDir * Time.deltaTime);
        Color c = img.color;
        c.a = alpha;
        img.color = c;
    }
}
