/**
 * Gizmoutilities, used to make the most common gizmo calls
 * faster to write and with less error with local configurations.
 */
using UnityEngine;

public static class GizmoUtilities {

    /// <summary>
    /// Holds the Gizmos.color saved by the latest SetupGizmo until RestoreGizmo puts it back. It is
    /// a single slot, so each SetupGizmo must be paired with a RestoreGizmo before the next one.
    /// </summary>
    private static Color original;

    #region Lines

    public static void DrawRay(Vector2 from, Vector2 direction, params object[] optionals) {
        DrawRay(Utilities.Vector2ToVector3(from), Utilities.Vector2ToVector3(direction), optionals);
    }

    /**
     * Same as Debug.DrawRay but with a optionals parameter to add position, rotation and color.
     * @param from - Use vector3.zero for objects own location + position offset unless a different position than the objects is wanted.
     * @param optionals - Each data will be reconized if the variable is either a Quaternion, Color or float.
     * For efficenticy use Quaternion and Color in that order but they can be used in any order. The float parameter is the alpha value. Only the first occurence of each data has any effect.
     */
    public static void DrawRay(Vector3 from, Vector3 direction, params object[] optionals) {
        // The ray ends at from + direction, so the length of direction sets the drawn length.
        DrawLine(from, from + direction, optionals);
    }

    /**
     * Same as Debug.DrawLine but with a optionals parameter to add position, rotation and color.
     */
    public static void DrawLine(Vector2 from, Vector2 to, params object[] optionals) {
        DrawLine(Utilities.Vector2ToVector3(from), Utilities.Vector2ToVector3(to), optionals);
    }

    /**
     * Same as Debug.DrawLine but with a optionals parameter to add position, rotation and color.
     * @param from - Use vector3.zero for objects own location + position offset unless a different position that the objects is wanted.
     * @param optionals - Each data will be reconized if the variable is either a Quaternion, Color or float.
     * For efficenticy use Quaternion and Color in that order but they can be used in any order. The float parameter is the alpha value. Only the first occurence of each data has any effect.
     */
    public static void DrawLine(Vector3 from, Vector3 to, params object[] optionals) {
        // Position is zero, so the matrix holds only the rotation. from and to stay in world
        // coordinates, and a passed Quaternion turns the line about the world origin, not about
        // its own points.
        SetupGizmo(Vector3.zero, optionals);
        Gizmos.DrawLine(from, to);
        RestoreGizmo();
    }

    #endregion

    #region Box/Cube

    /**
     * Overload for drawing a cube from a containing Bounds.
     * @see DrawCube(Vector2 center, float size, params object[] optionals);
     */
    public static void DrawCube(Bounds bounds, params object[] optionals) {
        // Bounds give a world-space center and a full size, so without a rotation the cube covers
        // the bounds exactly.
        DrawCube(bounds.center, bounds.size, optionals);
    }

    /**
     * Overload for drawing a cube with all equal edge lengths.
     * @see DrawCube(Vector2 center, Vector2 size, params object[] optionals);
     */
    public static void DrawCube(Vector3 center, float size, params object[] optionals) {
        DrawCube(center, new Vector3(size, size, size), optionals);
    }

    /**
     * Same as Gizmos.DrawCube but with a optionals parameter to add position, rotation and color.
     * @param center - Use vector3.zero for position to be based on objects Transform.position
     * @param optionals - Each data will be reconized if the variable is either a Quaternion, Color or float.
     * For efficenticy use Quaternion and Color in that order but they can be used in any order. The float parameter is the alpha value. Only the first occurence of each data has any effect.
     */
    public static void DrawCube(Vector3 center, Vector3 size, params object[] optionals) {
        // The center goes into the gizmo matrix and the cube is drawn at its local origin, so a
        // passed rotation turns the cube about its own center.
        SetupGizmo(center, optionals);
        Gizmos.DrawCube(Vector3.zero, size);
        RestoreGizmo();
    }

    /**
     * Overload for drawing a cube from a containing Bounds.
     * @see DrawWireCube(Vector2 center, float size, params object[] optionals);
     */
    public static void DrawWireCube(Bounds bounds, params object[] optionals) {
        DrawWireCube(bounds.center, bounds.size, optionals);
    }

    /**
     * Overload for drawing a cube with all equal edge lengths.
     * @see DrawWireCube(Vector2 center, Vector2 size, params object[] optionals);
     */
    public static void DrawWireCube(Vector3 center, float size, params object[] optionals) {
        DrawWireCube(center, new Vector3(size, size, size), optionals);
    }

    /**
     * Same as Gizmos.DrawCube but with a optionals parameter to add rotation and color.
     * @param center - Use vector3.zero for position to be based on objects Transform.position
     * @param optionals - Each data will be reconized if the variable is either a Quaternion, Color or float.
     * For efficenticy use Quaternion and Color in that order but they can be used in any order. The float parameter is the alpha value. Only the first occurence of each data has any effect.
     */
    public static void DrawWireCube(Vector3 center, Vector3 size, params object[] optionals) {
        // As in DrawCube, a passed rotation turns the wire cube about its own center.
        SetupGizmo(center, optionals);
        Gizmos.DrawWireCube(Vector3.zero, size);
        RestoreGizmo();
    }

    #endregion

    #region Sphere

    /**
     * Same as Gizmos.DrawSphere but with a optionals parameter to add position, rotation and color.
     * @param optionals - Each data will be reconized if the variable is either a Quaternion, Color or float.
     * For efficenticy use Quaternion and Color in that order but they can be used in any order. The float parameter is the alpha value. Only the first occurence of each data has any effect.
     */
    public static void DrawSphere(Vector3 center, float radius, params object[] optionals) {
        SetupGizmo(center, optionals);
        Gizmos.DrawSphere(Vector3.zero, radius);
        RestoreGizmo();
    }

    /**
     * Same as Gizmos.DrawSphere but with a optionals parameter to add position, rotation and color.
     * @param optionals - Each data will be reconized if the variable is either a Quaternion, Color or float.
     * For efficenticy use Quaternion and Color in that order but they can be used in any order. The float parameter is the alpha value. Only the first occurence of each data has any effect.
     */
    public static void DrawWireSphere(Vector2 center, float radius, params object[] optionals) {
        DrawWireSphere(Utilities.Vector2ToVector3(center), radius, optionals);
    }

    /**
     * Same as Gizmos.DrawSphere but with a optionals parameter to add position, color and alpha.
     * @param optionals - Each data will be reconized if the variable is either a Color or float.
     * For efficenticy put the color first. The float parameter is the alpha value. Only the first occurence of each data has any effect.
     */
    public static void DrawWireSphere(Vector3 center, float radius, params object[] optionals) {
        // The center goes into the matrix, so a passed rotation turns the drawn circles about the
        // sphere's own center.
        SetupGizmo(center, optionals);
        Gizmos.DrawWireSphere(Vector3.zero, radius);
        RestoreGizmo();
    }

    #endregion

    #region points

    /// <summary>
    /// Draws the points in a polygon.
    /// </summary>
    /// <param name="points">Polygon - Points to draw.</param>
    /// <param name="optionals">params object[] - Use only color and or float.</param>
    public static void DrawPoints(Polygon points, params object[] optionals) {
        DrawPoints(points.ToArray(), optionals);
    }

    /// <summary>
    /// Draws the points in an array.
    /// </summary>
    /// <param name="points">Vector2[] - Points to draw.</param>
    /// <param name="optionals">params object[] - Use only color and or float.</param>
    public static void DrawPoints(Vector2[] points, params object[] optionals) {
        // A null array draws nothing. Each point becomes a wire sphere of fixed radius 0.1.
        if (points != null) {
            foreach (Vector2 point in points) {
                Vector3 p = Utilities.Vector2ToVector3(point);
                GizmoUtilities.DrawWireSphere(p, 0.1f, optionals);
            }
        }
    }

    /// <summary>
    /// Draws a line sequence through the points in order in the given array.
    /// </summary>
    /// <param name="points">Vector2[] - Points to draw the lines through.</param>
    /// <param name="optionals">params object[] - Use only color and or float.</param>
    public static void DrawPolyline(Vector2[] points, params object[] optionals) {
        if (points != null) {
            // The loop stops one short of the end so points[i + 1] stays in range; fewer than two
            // points draw no segment.
            for (int i = 0; i < points.Length - 1; i++) {
                Vector3 from = Utilities.Vector2ToVector3(points[i]);
                Vector3 to = Utilities.Vector2ToVector3(points[i + 1]);
                GizmoUtilities.DrawLine(from, to, optionals);
            }
        }
    }

    /// <summary>
    /// Same as DrawPolygon but readds the last point to the first point to enclose the polygon.
    /// </summary>
    /// <param name="polygon">Polygon - Polygon to draw.</param>
    /// <param name="optionals">params object[] - Use only color and or float.</param>
    public static void DrawPolygon(Polygon polygon, params object[] optionals) {
        if (polygon != null) {
            DrawPolygon(polygon.ToArray(), optionals);
        }
    }

    /// <summary>
    /// Same as DrawPolyline but readds the last point to the first point to enclose an polygon given as an array.
    /// </summary>
    /// <param name="points">Vector2[] - Points represeting a polygon.</param>
    /// <param name="optionals">params object[] - Use only color and or float.</param>
    public static void DrawPolygon(Vector2[] points, params object[] optionals) {
        if (points != null) {
            // An empty array draws nothing, and a single point gives only a zero-length closing
            // line.
            if (points.Length > 0) {
                DrawPolyline(points, optionals);
                Vector3 last = Utilities.Vector2ToVector3(points[points.Length - 1]);
                Vector3 first = Utilities.Vector2ToVector3(points[0]);
                DrawLine(last, first, optionals);
            }
        }
    }

    #endregion

    #region Internal

    /// <summary>
    /// Reads optionals by runtime type: Quaternion sets the rotation, Color sets the color, float
    /// sets the alpha. Defaults are identity rotation and opaque white.
    /// </summary>
    private static void SetupGizmo(Vector3 position, params object[] optionals) {
        Quaternion rotation = Quaternion.identity;
        Color color = Color.white;
        // -1 means no alpha was given. Clamped values lie in 0..1, so a caller's float can never
        // produce this marker.
        float alpha = -1;

        // Each match overwrites the previous one of its type, so the last Quaternion, Color or
        // float in the list is the one used. An int or double such as 1 or 0.5 is not a float and
        // only logs a warning; pass 1f or 0.5f.
        foreach (object o in optionals) {
            if (o is Quaternion) {
                rotation = (Quaternion)o;
            } else if (o is Color) {
                color = (Color)o;
            } else if (o is float) {
                alpha = Mathf.Clamp01((float)o);
            } else {
                Debug.LogWarning("GizmoUtilities was called with illigal parameter: " + o.GetType());
            }
        }

        if (alpha != -1) {
            color.a = Mathf.Clamp(alpha, 0, 1);
        }

        // Only the color is saved; the matrix is replaced outright.
        original = Gizmos.color;
        Gizmos.color = color;
        Matrix4x4 trs = Matrix4x4.TRS(position, rotation, Vector3.one);
        Gizmos.matrix = trs;
    }

    private static void RestoreGizmo() {
        Gizmos.color = original;
        // The matrix goes back to identity, not to its value before SetupGizmo, so a matrix set by
        // the caller does not survive any call here.
        Gizmos.matrix = Matrix4x4.identity;
    }
    #endregion
}
