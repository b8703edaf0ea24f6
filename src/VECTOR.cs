/*
 * Shared vector constants and two builders that fill a static scratch vector and return it;
 * Vector2 and Vector3 are structs, so each caller receives its own copy.
 */
using UnityEngine;
public static class VECTOR
{
	public static Vector3 V3_0 = new Vector3(0f, 0f, 0f);
	public static Vector3 V3_1 = new Vector3(1f, 1f, 1f);
	public static Vector3 V3_UP = new Vector3(0f, 1f, 0f);
	public static Vector3 V3_DOWN = new Vector3(0f, -1f, 0f);
	public static Vector3 V3_LEFT = new Vector3(-1f, 0f, 0f);
	public static Vector3 V3_RIGHT = new Vector3(1f, 0f, 0f);

	public static Vector2 V2_0 = new Vector2(0f, 0f);
	public static Vector2 V2_1 = new Vector2(1f, 1f);
	/// <summary>
	/// The V2 direction fields are Vector3 with z 0, and every field here is public, static and
	/// assignable, so an assignment changes it for all users.
	/// </summary>
	public static Vector3 V2_UP = new Vector3(0f, 1f);
	public static Vector3 V2_DOWN = new Vector3(0f, -1f);
	public static Vector3 V2_LEFT = new Vector3(-1f, 0f);
	public static Vector3 V2_RIGHT = new Vector3(1f, 0f);

	private static Vector3 tempV3 = new Vector3(0f, 0f, 0f);
	private static Vector2 tempV2 = new Vector3(0f, 0f);

	public static Vector3 NewVector (float x, float y, float z)
	{
		tempV3.x = x;
		tempV3.y = y;
		tempV3.z = z;
		return tempV3;
	}

	public static Vector2 NewVector (float x, float y)
	{
		tempV2.x = x;
		tempV2.y = y;
		return tempV2;
	}
}
