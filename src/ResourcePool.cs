using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the materials the scripts pick at run time.
/// </summary>
public class ResourcePool : MonoBehaviour {
	public List<Material> OppoSkins = new List<Material>();

	#region Singleton
	private static ResourcePool _instance;
	public static ResourcePool Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(ResourcePool)) as ResourcePool;
			}
			return _instance;
		}
	}
	#endregion
}
