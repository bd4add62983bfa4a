/*
 * Marks the Graphic's vertices dirty every frame, so its mesh effects rerun each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetDirty : MonoBehaviour
{

    public Graphic m_graphic;

    void Reset()
    {
        m_graphic = GetComponent<Graphic>();
    }

    void Update()
    {
        m_graphic.SetVerticesDirty();
    }
}
