/*
 * Serializable holder that groups three bone transforms so they can be set together in the
 * Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ArmSystem{

	public Transform bone1;
	public Transform bone2;
	public Transform bone3;
}
