/*
 * What UIGradient.ModifyMesh needs: the unit direction of an angle, its correction for a rect that
 * is not square, and the matrix that maps a vertex position of the rect into gradient space, where
 * y runs from 0 at the rect's far side against the direction to 1 at its far side along it.
 */
using UnityEngine;

public static class UIGradientUtils
{
    public struct Matrix2x3
    {
        public float m00, m01, m02, m10, m11, m12;

        public Matrix2x3(float m00, float m01, float m02, float m10, float m11, float m12)
        {
            this.m00 = m00; this.m01 = m01; this.m02 = m02;
            this.m10 = m10; this.m11 = m11; this.m12 = m12;
        }

        public static Vector2 operator *(Matrix2x3 m, Vector2 v)
        {
            return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
        }
    }

    public static Vector2 RotationDir(float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
    }

    // The angle is meant in the rect's own proportions, as if it were square: each axis of the
    // direction is scaled by the other axis's size.
    public static Vector2 CompensateAspectRatio(Rect rect, Vector2 dir)
    {
        float x = dir.x * rect.height, y = dir.y * rect.width;
        float length = Mathf.Sqrt(x * x + y * y);
        return new Vector2(x / length, y / length);
    }

    // The rect's corners project onto dir over a span centred on its centre's projection; y is the
    // share of that span, and x the same along the perpendicular.
    public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
    {
        float cx = rect.x + rect.width / 2, cy = rect.y + rect.height / 2;
        float spanY = Mathf.Abs(dir.x) * rect.width + Mathf.Abs(dir.y) * rect.height;
        float spanX = Mathf.Abs(dir.y) * rect.width + Mathf.Abs(dir.x) * rect.height;
        return new Matrix2x3(
            -dir.y / spanX, dir.x / spanX, 0.5f - (dir.x * cy - dir.y * cx) / spanX,
            dir.x / spanY, dir.y / spanY, 0.5f - (dir.x * cx + dir.y * cy) / spanY);
    }
}
