using System.Collections.Generic;
using UnityEngine;

public static class Utils {
	/// <summary>
	/// A random point on the area's box, the unit cube of its transform, at the area's z.
	/// </summary>
	public static Vector3 SpawnRandomPoint(Transform area) {
		Vector3 center = area.position;
		Vector3 halfSize = area.lossyScale * 0.5f;
		float x = Random.Range(center.x - halfSize.x, center.x + halfSize.x);
		float y = Random.Range(center.y - halfSize.y, center.y + halfSize.y);
		return new Vector3(x, y, center.z);
	}

	/// <summary>
	/// Fisher–Yates shuffle in place.
	/// </summary>
	public static void Shuffle<T>(this List<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}
}
