/*
 * Serializable three-float vector that converts implicitly to and from Vector3. Its
 * invariant-culture comma text format is written by ToString and read back by Parse.
 */
using System;
using UnityEngine;

[Serializable]
public class MyVector3
{
  public float x;
  public float y;
  public float z;
  public MyVector3() { }
  public MyVector3(float x, float y, float z)
  {
    this.x = x;
    this.y = y;
    this.z = z;
  }
    
  public static implicit operator MyVector3(Vector3 v3)
  {
    return new MyVector3(v3.x, v3.y, v3.z);
  }

  public static implicit operator Vector3(MyVector3 vec3)
  {
    return new Vector3(vec3.x, vec3.y, vec3.z);
  }
    
  public override string ToString()
  {
    // Keeps at most three decimals, so (1.23456,0,-2) becomes "1.235,0,-2", and any finer
    // precision is lost in a text round trip.
    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.###},{1:0.###},{2:0.###}", x, y, z);
  }
    
  /// <summary>
  /// checks whether string data can be parsed to Vector3
  /// </summary>
  /// <param name="buffer">“0,0,0”</param>
  public static bool TryParse(string buffer)
  {
    // Requires exactly three parts, each a valid invariant float, so "1,2" and "1,a,3" both fail.
    string[] ss = buffer.Split(',');
    if (ss.Length != 3)
    {
      return false;
    }

    bool result = true;
    for (int i = 0; i < 3; i++)
    {
      float n;
      result &= float.TryParse(ss[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out n);
    }
    return result;
  }
    
  public static MyVector3 Parse(string buffer)
  {
    // Does no count check: fewer than three parts throws and extra parts are ignored, so call
    // TryParse first.
    string[] ss = buffer.Split(',');
    return new MyVector3(
      float.Parse(ss[0], System.Globalization.CultureInfo.InvariantCulture),
      float.Parse(ss[1], System.Globalization.CultureInfo.InvariantCulture),
      float.Parse(ss[2], System.Globalization.CultureInfo.InvariantCulture)
    );
  }
}
