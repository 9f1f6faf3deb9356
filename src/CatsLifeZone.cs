/*
 * Holds the world-space rectangle that cats may occupy, computed from a RectTransform's corners,
 * plus a safe rectangle scaled toward the origin. The last instance to run Start becomes the
 * static current one, so every static member needs Start to have run first. RecalculateGameArea
 * recomputes both rectangles and raises LifeZoneCalculatedEvent.
 */
using UnityEngine;
using System;

public class CatsLifeZone : MonoBehaviour
{
    #region Public events

    public static event Action LifeZoneCalculatedEvent;

    #endregion

    #region Private fields

    private static CatsLifeZone current;
    private Rect catsLifeZoneRect;
    private Rect catsSafeLifeZoneRect;
    [SerializeField]
    private RectTransform catsLifeZoneRectTransform;

    #endregion

    #region Mono methods

    public void Start()
    {
        current = this;
        CalculateGameArea();
    }

    public void RecalculateGameArea()
    {
        CalculateGameArea();
    }

    private void CalculateGameArea()
    {
        Vector3[] corners = new Vector3[4];
        catsLifeZoneRectTransform.GetWorldCorners(corners);
        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that order,
        // so corners 0 and 2 are opposite extremes. Both are passed to ScreenToWorldPoint as
        // screen positions.
        var downV = Camera.main.ScreenToWorldPoint(corners[0]);
        var upV = Camera.main.ScreenToWorldPoint(corners[2]);
        catsLifeZoneRect = new Rect(downV, upV - downV);
        catsSafeLifeZoneRect = new Rect(current.catsLifeZoneRect);
        // Scaling min and max by 0.4 shrinks the rectangle toward the world origin, not toward its
        // center. For example, min (-5,-8) and max (5,8) become (-2,-3.2) and (2,3.2).
        catsSafeLifeZoneRect.min *= 0.4f;
        catsSafeLifeZoneRect.max *= 0.4f;

        if (LifeZoneCalculatedEvent != null)
            LifeZoneCalculatedEvent();
    }

    #endregion

    #region Public methods

    public static float GetRandomX
    {
        get
        {
            return UnityEngine.Random.Range(current.catsLifeZoneRect.xMin, current.catsLifeZoneRect.xMax);
        }
    }

    public static float GetRandomY
    {
        get
        {
            return UnityEngine.Random.Range(current.catsLifeZoneRect.yMin, current.catsLifeZoneRect.yMax);
        }
    }

    public static Vector2 GetRandomVector2
    {
        get { return new Vector2(GetRandomX, GetRandomY); }
    }

    public static float GetCorrectX(float value)
    {
        // Clamping keeps the edges inside the zone, unlike the strict tests in IsPointInZone.
        return Mathf.Clamp(value, current.catsLifeZoneRect.xMin, current.catsLifeZoneRect.xMax);
    }

    public static float GetCorrectY(float value)
    {
        return Mathf.Clamp(value, current.catsLifeZoneRect.yMin, current.catsLifeZoneRect.yMax);
    }

    public static Vector2 GetCorrectVector2(Vector2 vector)
    {
        return new Vector2(GetCorrectX(vector.x), GetCorrectY(vector.y));
    }

    public static bool IsPointInZone(Vector2 point)
    {
        // The strict comparisons exclude the edges, and & evaluates all four tests.
        return (point.x < current.catsLifeZoneRect.xMax) & (point.x > current.catsLifeZoneRect.xMin) &
               (point.y > current.catsLifeZoneRect.yMin) & (point.y < current.catsLifeZoneRect.yMax);
    }

    public static Vector2 GetCenterOfZone
    {
        get { return current.catsLifeZoneRect.center; }
    }

    public static bool IsPointInSafeZone(Vector2 point)
    {
        // Only x is tested; y is ignored.
        return (point.x < current.catsSafeLifeZoneRect.xMax) & (point.x > current.catsSafeLifeZoneRect.xMin);
    }

    public static float GetMinYPositionOfSafeLifeZone
    {
        get { return current.catsSafeLifeZoneRect.yMin; }
    }

    public static float GetMaxYPositionOfSafeLifeZone
    {
        get { return current.catsSafeLifeZoneRect.yMax; }
    }

    /// <summary>
    /// The Vector2 min converts to a Vector3 with z 0.
    /// </summary>
    public static Vector3 GetMinPointOfCatsLifeZone
    {
        get { return current.catsLifeZoneRect.min; }
    }

    public static Vector3 GetMaxPointOfCatsLifeZone
    {
        get { return current.catsLifeZoneRect.max; }
    }

    #endregion
}
