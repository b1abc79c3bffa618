// Stand-in for the Math3d geometry helper: the line and plane intersection the scripts use.
using UnityEngine;

public class Math3d {
	/// <summary>
	/// Where the line through linePoint along lineVec meets the plane (ahead of or behind the
	/// point); false and Vector3.zero when the line runs parallel to the plane.
	/// </summary>
	public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec, Vector3 planeNormal, Vector3 planePoint) {
		float denominator = Vector3.Dot(lineVec, planeNormal);
		if (denominator == 0f) {
			intersection = Vector3.zero;
			return false;
		}
		float length = Vector3.Dot(planePoint - linePoint, planeNormal) / denominator;
		intersection = linePoint + lineVec * length;
		return true;
	}
}
