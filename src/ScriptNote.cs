/*
 * Drives one falling rhythm note. It picks a sprite for the current artist and moves down at the
 * play controller's speed. Trigger lines set which judgement window it is in. On the matching
 * button press it scores itself, triggers the Perfect/Great popup, advances the controller's
 * expected index and shrinks into a star. The ScriptPlay1 on the main camera holds the speed,
 * pressed button, expected index and game-over flags that every note reads and writes, and a press
 * only affects the note whose NoteIndex equals FirstIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class ScriptNote : MonoBehaviour
{
    GameObject Cam;
    public Sprite[] NoteImgArr = new Sprite[4];
    ScriptPlay1 CamSC;
    ScriptPerfect PerfectSC;
    /// <summary>
    /// Position of this note in the controller's sequence; it is compared with CamSC.FirstIndex so
    /// only the expected note reacts to a press.
    /// </summary>
    public int NoteIndex;
    public bool isPerfect;
    public bool isGood;
    /// <summary>
    /// Latch set once the note has been scored, so later frames while isButtonClick is still true
    /// cannot add points twice.
    /// </summary>
    public bool isCongDiem;
    public bool IsDeath;
    Vector3 posTaoStar;
    Vector3 posTaoStar2;
    public GameObject StarNote;
    /// <summary>
    /// Seconds since the note was hit; drives the shrink and the switch to AnDiem.
    /// </summary>
    float TgBatDauThuNho;
    public int TypeId;
    Image img;
    float TocDoDiChuyenNote;

    // Start is called before the first frame update
    void Start()
    {
        isGood = false;
        isPerfect = false;
        isCongDiem = false;
        IsDeath = false;
        Cam = GameObject.Find("Main Camera");
        CamSC = Cam.GetComponent<ScriptPlay1>();
        PerfectSC = GameObject.Find("ImagePerfect").GetComponent<ScriptPerfect>();
        TgBatDauThuNho = 0;
        // Any artist name other than the three listed falls back to the first sprite, so
        // NoteImgArr needs four entries.
        if (CamSC.NgheSi == "Alan Walker")
        {
            GetComponent<Image>().sprite = NoteImgArr[1];
        }
        else if (CamSC.NgheSi == "Twenty One Pilots")
        {
            GetComponent<Image>().sprite = NoteImgArr[2];
        }
        else if (CamSC.NgheSi == "Justin Bieber")
        {
            GetComponent<Image>().sprite = NoteImgArr[3];
        }
        else
        {
            GetComponent<Image>().sprite = NoteImgArr[0];
        }
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Judgement window flags: crossing Line1, Line11, Line2 and Line22 in that order gives
        // good, then perfect, then good again, then neither, and only the flags set last decide
        // the score.
        if (collider.name == "Line1")
        {
            isGood = true;
        }
        if (collider.name == "Line11")
        {
            isPerfect = true;
            isGood = false;
        }
        if (collider.name == "Line2")
        {
            isPerfect = false;
            isGood = true;
        }
        if (collider.name == "Line22")
        {
            isGood = false;
        }
        //chạm note
        if (collider.name == "Button0")
        {
            // Touching a button collider ends the run and records which button's lane the note
            // reached.
            CamSC.isGameOver = true;
            CamSC.ButtonClickIndex = 0;
        }
        else if (collider.name == "Button1")
        {
            CamSC.isGameOver = true;
            CamSC.ButtonClickIndex = 1;
        }
        else if (collider.name == "Button2")
        {
            CamSC.isGameOver = true;
            CamSC.ButtonClickIndex = 2;
        }
        else if (collider.name == "Button3")
        {
            CamSC.isGameOver = true;
            CamSC.ButtonClickIndex = 3;
        }
    }
    void BlinkB()
    {
        img = GetComponent<Image>();
        // Truncating time times 7 gives a counter that steps seven times per second, and odd
        // values show red; e.g. Time.time 0.2 gives 1, red, and 0.3 gives 2, white.
        if (((int)(Time.time * 7.0f)) % 2 == 1)
        {
            img.color = Color.red;
        }
        else
        {
            img.color = Color.white;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Movement stops once the note is hit; speed is read from the controller every frame, so
        // speed changes apply to notes already on screen.
        if (CamSC.IsBatDau && !IsDeath)
        {
            TocDoDiChuyenNote = CamSC.TocDoDiChuyen;
            transform.Translate(Vector3.down * TocDoDiChuyenNote * Time.deltaTime);
        }
        if ((CamSC.isButtonClick == true)&&(NoteIndex==CamSC.FirstIndex))
        {
            // The pressed button must match the lane stored for the expected note in CloneArray;
            // otherwise the press counts as a miss.
            if (CamSC.ButtonClickIndex == CamSC.CloneArray[CamSC.FirstIndex])
            {
                IsDeath = true;
                TocDoDiChuyenNote = 0;
                if (isCongDiem == false)
                {
                    if (isPerfect)
                    {
                        // Score is 3 inside the perfect window, 2 inside the good window and 1 for
                        // a correct press outside both; only the first two trigger the popup.
                        CamSC.CurrentScore += 3;
                        PerfectSC.isOK = true;
                        PerfectSC.isPF = true;
                    }
                    else if (isGood)
                    {
                        PerfectSC.isOK = true;
                        PerfectSC.isPF = false;
                        CamSC.CurrentScore += 2;
                    }
                    else
                    {
                        CamSC.CurrentScore += 1;
                    }
                    isCongDiem = true;
                    // Clearing the click consumes the press so the next note does not also react
                    // to it.
                    CamSC.isButtonClick = false;
                    if (TypeId == 0)
                    {
                        CamSC.ChuyenMau();
                    }
                    else if (TypeId == 1)
                    {
                        CamSC.ChuyenMau1();
                    }
                    else
                    {
                        CamSC.ChuyenMau2();
                    }
                    // Wraps after index 99, so note indices cycle through 100 values, 0 to 99.
                    if (CamSC.FirstIndex < 99)
                    {
                        CamSC.FirstIndex++;
                    }
                    else
                    {
                        CamSC.FirstIndex = 0;
                    }
                }
            }
            else
            {
                // isButtonClick is not cleared on a wrong press, so this branch repeats each frame
                // and BlinkB keeps flashing the note.
                CamSC.isGameOver = true;
                BlinkB();
            }
        }
        if (IsDeath)
        {
            TgBatDauThuNho += Time.deltaTime;
            // Scale falls linearly from 1 to 0 over 0.05 s, e.g. 0.6 after 0.02 s; the note is
            // replaced by the star once past 0.04 s, when scale is below 0.2.
            transform.localScale = new Vector3((0.05f - TgBatDauThuNho) / 0.05f, (0.05f - TgBatDauThuNho) / 0.05f, 1);
            if (TgBatDauThuNho > 0.04f)
            {
                AnDiem();
            }
        }
        if (CamSC.KTBlinkXong)
        {
            // KTBlinkXong on the controller removes every remaining note at once.
            Destroy(gameObject);
        }
        
    }
    void AnDiem()
    {
        posTaoStar = GetComponent<RectTransform>().anchoredPosition;
        GameObject clone = Instantiate<GameObject>(StarNote, posTaoStar, Quaternion.identity);
        // Passing false keeps the coordinates taken from the note's anchored position as values
        // relative to the canvas rather than world space.
        clone.transform.SetParent(GameObject.Find("CanvasPlay").transform, false);
        Destroy(gameObject);
    }
}
