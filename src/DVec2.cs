using UnityEngine;

/// <summary>
/// A 2-D point in double precision, for map and world positions that a float would round.
/// </summary>
public class DVec2
{
	public double x;
	public double y;

	public DVec2()
	{
		x = 0;
		y = 0;
	}

	public DVec2(double newx, double newy)
	{
		x = newx;
		y = newy;
	}

	/// <summary>
	/// The same point as a Unity Vector2; the precision beyond a float is lost.
	/// </summary>
	public Vector2 ToVec2()
	{
		return new Vector2((float)x, (float)y);
	}
}
