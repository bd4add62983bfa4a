/*
 * Spawns falling notes into CanvasPlay on a timer, following a beat pattern held on the Main
 * Camera's ScriptPlay1: MotHai is walked by BienChayTaoNote and wraps at DoDaiBai. Each beat gives
 * no note, one note or, in hard mode, a pair in adjacent lanes. Every note records its lane in the
 * shared 100-slot CloneArray ring and keeps its slot as NoteIndex. While play runs, the spawn
 * interval and fall speed on ScriptPlay1 are recomputed from the score every frame.
 */
using System;
using UnityEngine;

public class ScriptTaoNote : MonoBehaviour
{
    GameObject Cam, Pos1;
    public GameObject Note;
    ScriptPlay1 CamSC;
    public float Duration;
    /// <summary>
    /// Positions are local to CanvasPlay, because clones are parented with worldPositionStays
    /// false. The 975 and 1025 rows set the two notes of a pair 50 apart vertically.
    /// </summary>
    Vector3[] PosArray = new Vector3[4];
    Vector3[] PosArray1 = new Vector3[4];
    Vector3[] PosArray2 = new Vector3[4];
    /// <summary>
    /// Lane of the last spawned note. It starts at 0, so the first single note never lands in lane
    /// 0.
    /// </summary>
    private int PosTruoc;
    // Start is called before the first frame update
    void Start()
    {
        Cam = GameObject.Find("Main Camera");
        CamSC = Cam.GetComponent<ScriptPlay1>();

        PosArray[0] = new Vector3(-270, 1000, 0);
        PosArray[1] = new Vector3(-90, 1000, 0);
        PosArray[2] = new Vector3(90, 1000, 0);
        PosArray[3] = new Vector3(270, 1000, 0);

        PosArray1[0] = new Vector3(-270, 975, 0);
        PosArray1[1] = new Vector3(-90, 975, 0);
        PosArray1[2] = new Vector3(90, 975, 0);
        PosArray1[3] = new Vector3(270, 975, 0);

        PosArray2[0] = new Vector3(-270, 1025, 0);
        PosArray2[1] = new Vector3(-90, 1025, 0);
        PosArray2[2] = new Vector3(90, 1025, 0);
        PosArray2[3] = new Vector3(270, 1025, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if(CamSC.IsBatDau == true)
        {
            // Set độ khó
            if (CamSC.CurrentScore < 1000)
            {
                // Below score 1000 both change linearly: at score 500 the interval is 0.75 of
                // TocDoSinh0 and the speed 1.25 of TocDoDiChuyen0. From 1000 on they keep their
                // last values.
                CamSC.TocDoSinh = CamSC.TocDoSinh0 - 0.5f * CamSC.CurrentScore * CamSC.TocDoSinh0 / 1000;
                CamSC.TocDoDiChuyen = CamSC.TocDoDiChuyen0 + 0.5f * CamSC.TocDoDiChuyen0 * CamSC.CurrentScore / 1000;
            }
            if(CamSC.isGameOver == false)
            {
                if(Duration > CamSC.TocDoSinh)
                {
                    TaoNote();
                    // Reset to 0 rather than reduced by the interval, so time beyond the interval
                    // is dropped.
                    Duration = 0;
                }
            }
            // Keeps counting after game over; only spawning stops.
            Duration += Time.deltaTime;
        }
        
    }
    void TaoNote()
    {
        if(CamSC.EasyMode == true)
        {
            if (CamSC.MotHai[CamSC.BienChayTaoNote] >= 1)
            {
                int PosRand = UnityEngine.Random.Range(0, 4);
                // Moves a repeated lane one step right, with 3 wrapping to 0: a previous lane of 1
                // and a roll of 1 give 2.
                if (PosRand == PosTruoc)
                {
                    if(PosRand == 3)
                    {
                        PosRand = 0;
                    }
                    else
                    {
                        PosRand = PosTruoc + 1;
                    }
                }
                GameObject Clone = Instantiate(Note, PosArray[PosRand], Quaternion.identity);
                Clone.transform.SetParent(GameObject.Find("CanvasPlay").transform, false);
                // LastIndex runs 0..99 and then wraps, so CloneArray needs at least 100 slots, and
                // a note spawned 100 notes later reuses the same slot.
                CamSC.CloneArray[CamSC.LastIndex] = PosRand;

                Clone.GetComponent<ScriptNote>().NoteIndex = CamSC.LastIndex;
                Clone.GetComponent<ScriptNote>().TypeId = 0;

                if (CamSC.LastIndex == 99)
                {
                    CamSC.LastIndex = 0;
                }
                else
                {
                    CamSC.LastIndex++;
                }
                PosTruoc = PosRand;
            }

            // Advances on every spawn tick, including beats without a note, and loops after
            // DoDaiBai entries.
            if (CamSC.BienChayTaoNote == CamSC.DoDaiBai - 1)
            {
                CamSC.BienChayTaoNote = 0;
            }
            else
            {
                CamSC.BienChayTaoNote++;
            }
        }
        else
        {
            // Hard mode: 1 gives a single note, more than 1 a pair, and 0 or less a rest.
            if (CamSC.MotHai[CamSC.BienChayTaoNote] == 1)
            {
                int PosRand = UnityEngine.Random.Range(0, 4);
                if (PosRand == PosTruoc)
                {
                    if (PosRand == 3)
                    {
                        PosRand = 0;
                    }
                    else
                    {
                        PosRand = PosTruoc + 1;
                    }
                }
                GameObject Clone = Instantiate(Note, PosArray[PosRand], Quaternion.identity);
                Clone.transform.SetParent(GameObject.Find("CanvasPlay").transform, false);
                CamSC.CloneArray[CamSC.LastIndex] = PosRand;

                Clone.GetComponent<ScriptNote>().NoteIndex = CamSC.LastIndex;
                Clone.GetComponent<ScriptNote>().TypeId = 0;

                if (CamSC.LastIndex == 99)
                {
                    CamSC.LastIndex = 0;
                }
                else
                {
                    CamSC.LastIndex++;
                }
                PosTruoc = PosRand;
            }
            else if (CamSC.MotHai[CamSC.BienChayTaoNote] > 1)
            {
                // The first lane of a pair is 0..2, so the second lane, one to the right, stays
                // within 3. A repeated lane moves to 1 if it was 0 and to 0 otherwise: previous 2
                // with a roll of 2 gives lanes 0 and 1.
                int PosRand = UnityEngine.Random.Range(0, 3);
                if (PosRand == PosTruoc)
                {
                    if (PosRand == 0)
                    {
                        PosRand = 1;
                    }
                    else
                    {
                        PosRand = 0;
                    }
                }
                GameObject Clone1 = Instantiate(Note, PosArray1[PosRand], Quaternion.identity);
                Clone1.transform.SetParent(GameObject.Find("CanvasPlay").transform, false);
                CamSC.CloneArray[CamSC.LastIndex] = PosRand;
                Clone1.GetComponent<ScriptNote>().NoteIndex = CamSC.LastIndex;
                // TypeId 1 marks the note on row 975, 2 the one on row 1025, and singles use 0.
                Clone1.GetComponent<ScriptNote>().TypeId = 1;
                if (CamSC.LastIndex == 99)
                {
                    CamSC.LastIndex = 0;
                }
                else
                {
                    CamSC.LastIndex++;
                }
                PosTruoc = PosRand;
                PosRand++;

                GameObject Clone2 = Instantiate(Note, PosArray2[PosRand], Quaternion.identity);
                Clone2.transform.SetParent(GameObject.Find("CanvasPlay").transform, false);
                CamSC.CloneArray[CamSC.LastIndex] = PosRand;
                Clone2.GetComponent<ScriptNote>().NoteIndex = CamSC.LastIndex;
                Clone2.GetComponent<ScriptNote>().TypeId = 2;
                if (CamSC.LastIndex == 99)
                {
                    CamSC.LastIndex = 0;
                }
                else
                {
                    CamSC.LastIndex++;
                }
                // The right-hand note's lane becomes the one the next spawn avoids.
                PosTruoc = PosRand;
            }

            if (CamSC.BienChayTaoNote == CamSC.DoDaiBai - 1)
            {
                CamSC.BienChayTaoNote = 0;
            }
            else
            {
                CamSC.BienChayTaoNote++;
            }
        }
        
        
    }
}
