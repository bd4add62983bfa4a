/*
 * Tints each UI vertex with a two-colour gradient along an angle. Every six seconds it picks a new
 * random colour pair and eases the gradient toward it. Update only changes m_color1 and m_color2;
 * the mesh shows them only when ModifyMesh runs again, which SetDirty forces every frame.
 */
using UnityEngine;

using UnityEngine.UI;
using System.Globalization;

[AddComponentMenu("UI/Effects/Gradient")]
public class UIGradient : BaseMeshEffect
{
    [Range(-180f, 180f)]
    public float m_angle = 0f;
    public Color m_color1 = Color.white;
    public Color m_color2 = Color.white;
    public bool m_ignoreRatio = true;

    public float TGChuyenMau = 5f;
    public float DemTGChuyenmau;
    public string[] HexColorArray1, HexColorArray2;
    //theo hex gradient variable 
    public Vector3 v311, v312, v31c, v321, v322, v32c;
    int RandCo;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!enabled)
        {
            return;
        }

        var rect = graphic.rectTransform.rect;

        // get the rotation direction
        var dir = UIGradientUtils.RotationDir(m_angle);

        // fix the direction to compensate for non-square rect ratio
        if (!m_ignoreRatio)
        {
            dir = UIGradientUtils.CompensateAspectRatio(rect, dir);
        }

        // calculate the direction matrix
        var local = UIGradientUtils.LocalPositionMatrix(rect, dir);

        // iterate throught the vertices
        var vertex = default(UIVertex);
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);

            // transform the position into the gradient's space
            var position = local * (Vector2)vertex.position;

            // apply the gradient
            vertex.color *= Color.Lerp(m_color2, m_color1, position.y);

            // assign the vertex
            vh.SetUIVertex(vertex, i);
        }
    }
    void Start()
    {
        //28 màu, chọn ngẫu nhiên màu theo RandCo
        HexColorArray1 = new string[] { "3f2b96", "ef8e38", "FC5C7D", "FC466B", "00b09b", "800080", "22c1c3", "7f00ff", "30e8bf", "4568dc", "3494e6", "f3904f", "ff00cc", "de6161", "a8c0ff", "108dc7", "6a82fb", "3f5efb", "96c93d", "ffc0cb", "fdbb2d", "e100ff", "ff8235", "b06ab3", "ec6ead", "3b4371", "333399", "2657eb" };
        // Both lists hold 28 entries and are read at the same RandCo, so each index picks one
        // pair. Integer Range(0, 28) yields 0..27.
        HexColorArray2 = new string[] { "a8c0ff", "108dc7", "6a82fb", "3f5efb", "96c93d", "ffc0cb", "fdbb2d", "e100ff", "ff8235", "b06ab3", "ec6ead", "3b4371", "333399", "2657eb", "3f2b96", "ef8e38", "FC5C7D", "FC466B", "00b09b", "800080", "22c1c3", "7f00ff", "30e8bf", "4568dc", "3494e6", "f3904f", "ff00cc", "de6161" };
        //Giá trị chuyển hex color thành vector 3 rồi sẽ mix nó với vector lấy từ thông số color
        v321 = new Vector3(1, 0, 0.75f);    //intial
        // The start and target values are equal, so the first Update sets the colours straight to
        // these values, and they hold until the first switch.
        v32c = new Vector3(1, 0, 0.75f);    //new 
        v322 = new Vector3(1, 0, 0.75f);    //future

        v311 = new Vector3(0.2f, 0.6f, 0.6f);
        v31c = new Vector3(0.2f, 0.6f, 0.6f);
        v312 = new Vector3(0.2f, 0.6f, 0.6f);

        // Overrides any TGChuyenMau set in the Inspector.
        TGChuyenMau = 6;        //thoi gian chuyen mau sau mỗi lần
        DemTGChuyenmau = 0;
        RandCo = 0;
    }

    // Update is called once per frame
    void Update()
    {
        DemTGChuyenmau += Time.deltaTime;
        if (DemTGChuyenmau > TGChuyenMau)
        {
            DemTGChuyenmau = 0;
            RandCo = UnityEngine.Random.Range(0, 28);
            //khởi động màu new
            v321.x = m_color2.r;
            v321.y = m_color2.g;
            v321.z = m_color2.b;

            v322.x = HexToColor(HexColorArray2[RandCo]).r;
            v322.y = HexToColor(HexColorArray2[RandCo]).g;
            v322.z = HexToColor(HexColorArray2[RandCo]).b;
            // Vector3 is a struct, so this copies the value and the easing starts from the current
            // colour.
            v32c = v321;

            v311.x = m_color1.r;
            v311.y = m_color1.g;
            v311.z = m_color1.b;
            v312
                .x = HexToColor(HexColorArray1[RandCo]).r;
            v312.y = HexToColor(HexColorArray1[RandCo]).g;
            v312.z = HexToColor(HexColorArray1[RandCo]).b;
            v31c = v311;
        }

        //Mix vector
        v31c = Vector3.Lerp(v31c, v312, Time.deltaTime);
        m_color1.r = v31c.x;
        m_color1.g = v31c.y;
        m_color1.b = v31c.z;
        v32c = Vector3.Lerp(v32c, v322, Time.deltaTime);
        m_color2.r = v32c.x;
        m_color2.g = v32c.y;
        m_color2.b = v32c.z;
    }
    Color HexToColor(string hex)
    {
        // Reads three two-digit hex pairs; fewer than six characters or a non-hex digit makes
        // Substring or Parse throw. For example, "ff0080" gives r 1, g 0, b about 0.5 and alpha 1.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }
}
