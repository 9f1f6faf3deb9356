/*
 * Number wrappers that store each value shifted by a random offset. Every assignment draws an
 * offset from -123456 to 123455 and stores value minus offset, and every read adds the offset
 * back.
 */
using UnityEngine;

public class SDouble
{
	private double value;
	private int offset;

	private double Value
	{ 
		get{ return value + offset;} 
		set
		{
			offset = Random.Range(-123456, 123456);
			// For example, 10 with offset 500 is stored as -490 and read back as 10.
			this.value = value - offset;
		}
	}

	public static implicit operator SDouble(double invalue)
	{
		SDouble result = new SDouble();
		result.Value = invalue;
		return result;
	}
	public static implicit operator double(SDouble invalue)
	{
		return invalue.Value;
	}

	public override string ToString()
	{
		return string.Format("{0}" ,Value);
	}
}

public class SFloat
{
	/// <summary>
	/// SFloat keeps a double internally and alone exposes a public Value and constructor; SDouble
	/// and SInt are set and read through implicit conversions.
	/// </summary>
	private double _Value;
	private int offset;
		
	public SFloat(float value = 0f)
	{
		Value = value;
	}

	public float Value
	{ 
		get{ return (float)(_Value + offset);} 
		set
		{
			offset = Random.Range(-123456, 123456);
			_Value = value - offset;
		}
	}

	public override string ToString()
	{
		return string.Format("{0}" ,Value);
	}
}
	

public class SInt
{
	private int _Value;
	private int offset;

	private int Value
	{ 
		get{ return _Value + offset;} 
		set
		{
			offset = Random.Range(-123456, 123456);
			_Value = value - offset;
		}
	}

	public override string ToString()
	{
		return string.Format("{0}" ,Value);
	}


	public static implicit operator SInt(int value)
	{
		SInt sInt = new SInt();
		sInt.Value = value;
		return sInt;
	}
	public static implicit operator int(SInt value)
	{
		return value.Value;
	}
}
