/*
 * Extension helpers that return copies of vectors and colors with chosen components replaced.
 * Alongside them sit an axis-angle rotation builder and a world-to-canvas mapper. The setters
 * stage values in shared public static scratch fields, but because these are structs, each
 * returned value is an independent copy.
 */
using UnityEngine;

public static class Extentions {
  public static Vector3 SetX (this Vector3 trans, float x) {
    tmp_vect3 = trans;
    tmp_vect3.x = x;
    return tmp_vect3;
  }

  public static Vector3 SetY (this Vector3 trans, float y) {
    tmp_vect3 = trans;
    tmp_vect3.y = y;
    return tmp_vect3;
  }

  public static Vector3 SetZ (this Vector3 trans, float z) {
    tmp_vect3 = trans;
    tmp_vect3.z = z;
    return tmp_vect3;
  }
  
  public static Vector2 SetX (this Vector2 trans, float x) {
    tmp_vect2 = trans;
    tmp_vect2.x = x;
    return tmp_vect2;
  }

  public static Vector2 SetY (this Vector2 trans, float y) {
    tmp_vect2 = trans;
    tmp_vect2.y = y;
    return tmp_vect2;
  }

  public static Vector3 tmp_vect3;
  public static Vector2 tmp_vect2;
  public static Color tmp_color;

  /// <summary>
  /// Only the first three values are read, so passing fewer throws IndexOutOfRangeException, and
  /// alpha is kept.
  /// </summary>
  public static Color SetRGB (this Color color, params float[] rgb) {
    tmp_color = color;
    tmp_color.r = rgb[0];
    tmp_color.g = rgb[1];
    tmp_color.b = rgb[2];
    return tmp_color;
  }

  public static Color SetAlpha (this Color color, float a) {
    tmp_color = color;
    tmp_color.a = a;
    return tmp_color;
  }

}

public static class QuaternionExtension {
  /// <summary>
  /// The incoming rotation is discarded because all four components are overwritten: 90 degrees
  /// about (0,0,1) gives (0,0,0.707,0.707).
  /// </summary>
  public static Quaternion RotateAround (Quaternion old ,float angle, Vector3 axis) {
        float radian = angle * Mathf.Deg2Rad;
        float sinHalfAngle = Mathf.Sin(radian / 2);
        float cosHalfAngle = Mathf.Cos(radian / 2);
        old.x = axis.x * sinHalfAngle;
        old.y = axis.y * sinHalfAngle;
        old.z = axis.z * sinHalfAngle;
        old.w = cosHalfAngle;
        return old;
    }
}

public static class CanvasExtensions
{
  public static Vector2 WorldToCanvas (this Canvas canvas, Vector3 world_position, Camera camera = null) {
    if (camera == null) {
      camera = Camera.main;
    }

    var viewport_position = camera.WorldToViewportPoint(world_position);
    var canvas_rect = canvas.GetComponent<RectTransform>();

// Viewport coordinates (0..1) are scaled by canvas size and shifted by half, so on an 800 by 600
// canvas viewport (1,1) becomes (400,300) and (0.5,0.5) becomes (0,0).
return new Vector2((viewport_position.x * canvas_rect.sizeDelta.x) - (canvas_rect.sizeDelta.x * 0.5f),
                           (viewport_position.y * canvas_rect.sizeDelta.y) - (canvas_rect.sizeDelta.y * 0.5f));
  }
}
