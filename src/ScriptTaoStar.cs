/*
 * Spawns Star prefabs into CanvasPlay at random positions, first after 0.1 s and then every 0.3 to
 * 0.6 s, picking each next position right after a spawn.
 */
using System;
using UnityEngine;

public class ScriptTaoStar : MonoBehaviour
{
    public GameObject Star;
    Vector3 StarPos;
    float demtg;
    float TgSinhSao;
    // Start is called before the first frame update
    void Start()
    {
        demtg = 0;      //Thoi gian de sinh sao
        TgSinhSao = 0.1f;

        // Float bounds are used here. Later positions use slightly wider ranges.
        StarPos = new Vector3(UnityEngine.Random.Range(-Screen.currentResolution.width/(2.2f), Screen.currentResolution.width/2.2f), UnityEngine.Random.Range(-Screen.currentResolution.height / 2f, Screen.currentResolution.height / 3f), 1);
    }

    // Update is called once per frame
    void Update()
    {
        demtg += Time.deltaTime;

        if (demtg > TgSinhSao)
        {
            demtg = 0;
            TgSinhSao = UnityEngine.Random.Range(0.3f, 0.6f);
            GameObject CloneStar = Instantiate(Star, StarPos, Quaternion.identity);
            // Because worldPositionStays is false, StarPos is a position local to CanvasPlay.
            CloneStar.transform.SetParent(GameObject.Find("CanvasPlay").transform, false);

            StarPos = new Vector3(UnityEngine.Random.Range(-Screen.currentResolution.width / (2.11f), Screen.currentResolution.width / 2.11f), UnityEngine.Random.Range(-Screen.currentResolution.height / 1.51f, Screen.currentResolution.height / 2.21f), 1);
        }
    }
}
