/*
 * Animates the Perfect/Great popup and a pulse of the score display. A note sets isPF and then
 * isOK, and the next Update consumes that trigger, resets the popup and starts a circular arc. The
 * popup moves from below a centre point between itself and the score text, growing as it goes,
 * then shrinks to nothing over 0.6 s while the arc slows. The score text and its background swell
 * and settle over the first 0.1 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptPerfect : MonoBehaviour
{
    /// <summary>
    /// One-shot trigger written by a note and cleared on the next Update, so isPF must already hold
    /// the right value when it is set.
    /// </summary>
    public bool isOK;
    public bool isPF; // true = perfect, false = great
    bool DaOKPhongTo;
    Vector3 Pos;
    float BatDauDem;
    float BatDauDem2;
    public Vector3 VT3Score;
    public Vector3 VT3Perfect;
    float Speed = 10;
    /// <summary>
    /// Duration in seconds of the shrink phase, set in Start.
    /// </summary>
    float TGThuNho;
    public Sprite TextPefect;
    public Sprite TextGreat;
    Image ImagePerfect;
    float Radius;
    public float Angle;
    /// <summary>
    /// KTTN latches the start of the shrink phase once per popup; KTThuNho then stops the growing
    /// scale from overriding the shrink.
    /// </summary>
    bool KTThuNho;
    bool KTTN;
    float BatDauDemPT;
    Text TextDiem;
    Image ImageDiem;
    void Start()
    {
        isOK = false;
        ImagePerfect = GameObject.Find("ImagePerfect").GetComponent<Image>();
        TGThuNho = 0.6f;
        VT3Score = GameObject.Find("TextTG").GetComponent<Text>().transform.position;
        VT3Perfect = transform.position;
        // Moves the arc centre a quarter of the way from the popup toward the score text; e.g.
        // popup y 100 and text y 500 give a centre at 200 and a radius of 100.
        VT3Score.y = VT3Perfect.y + (VT3Score.y - VT3Perfect.y) / 4;
        Radius = VT3Score.y - VT3Perfect.y;
        // The popup stays invisible until the first trigger.
        transform.localScale = new Vector3(0, 0, 1);
        TextDiem = GameObject.Find("TextTG").GetComponent<Text>();
        ImageDiem = GameObject.Find("ImageNenDiem").GetComponent<Image>();

    }

    // Update is called once per frame
    void Update()
    {
        if (isOK)
        {
            Speed= 10;
            KTTN = false;
            KTThuNho = false;
            transform.localScale = new Vector3(0, 0, 1);
            transform.position = VT3Perfect;
            if (isPF)
            {
                ImagePerfect.sprite = TextPefect;
            }
            else
            {
                ImagePerfect.sprite = TextGreat;
            }
            isOK = false;
            DaOKPhongTo = true;
            // The arc starts at 45 degrees, where cos is about 0.71, so the popup appears about
            // 0.71 radius below the centre with scale about 0.29.
            Angle = 45 * Mathf.Deg2Rad;
            BatDauDemPT = 0;
            TextDiem.transform.localScale = new Vector3(1, 1, 1);
            ImageDiem.transform.localScale = new Vector3(1, 1, 1);
        }
        BatDauDem += Time.deltaTime;
        BatDauDemPT += Time.deltaTime;
        if (DaOKPhongTo)
        {
            // Angle advances in radians; at Speed 10 it reaches 90 degrees after about 0.08 s,
            // when the popup is level with the centre at full scale.
            Angle = Angle + Speed * Time.deltaTime;
            Vector3 tempVt = new Vector3(0, -Mathf.Cos(Angle) * Radius, 0);
            transform.position = VT3Score + tempVt;
            if (Mathf.Cos(Angle) > 0 && KTThuNho == false)
            {
                transform.localScale = new Vector3(1 - Mathf.Cos(Angle), 1 - Mathf.Cos(Angle), 1);
            }
            // Score punch: scale rises as 1 + 2t to about 1.1 at 0.05 s, then falls as 1.2 - 2t
            // back to about 1 at 0.1 s; e.g. t = 0.03 gives 1.06.
            if (BatDauDemPT < 0.05f)
            {
                TextDiem.transform.localScale = new Vector3(1 + 2 * BatDauDemPT, 1 + 2 * BatDauDemPT, 1);
                ImageDiem.transform.localScale = new Vector3(1 + 2 * BatDauDemPT, 1 + 2 * BatDauDemPT, 1);

            }
            else if (BatDauDemPT > 0.05f && BatDauDemPT < 0.1f)
            {

                TextDiem.transform.localScale = new Vector3(1.2f - 2 * BatDauDemPT, 1.2f - 2 * BatDauDemPT, 1);
                ImageDiem.transform.localScale = new Vector3(1.2f - 2 * BatDauDemPT, 1.2f - 2 * BatDauDemPT, 1);

            }
        }
        // Past 90 degrees the popup continues above the centre and the shrink phase begins.
        if (Mathf.Cos(Angle) < 0)
        {
            if (KTTN == false)
            {
                KTTN = true;
                BatDauDem = 0;
                KTThuNho = true;
            }
            if (KTThuNho)
            {
                if (BatDauDem < TGThuNho)
                {
                    // Scale and Speed both fall linearly over TGThuNho, e.g. at 0.3 s scale is 0.5
                    // and Speed 4.5, so the arc slows as the popup fades.
                    transform.localScale = new Vector3((TGThuNho - BatDauDem) / TGThuNho, (TGThuNho - BatDauDem) / TGThuNho, 1);
                    Speed = 9 * (TGThuNho - BatDauDem) / TGThuNho;
                }
                else
                {
                    transform.localScale = new Vector3(0, 0, 1);
                }
            }
        }


    }
}
