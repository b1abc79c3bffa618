/*
 * Replaces the animator's root motion with sideways movement driven by the keeper's current level
 * speed and the animator's move integer.
 */
using UnityEngine;

public class KeeperRootMotion : MonoBehaviour
{
	private Animator _animator;
	private float _baseSpeed = 0.2f;

	private void Awake(){
		_animator = GetComponent<Animator> ();
	}

	private void OnAnimatorMove(){
		if (_animator == null)
			return;
		Vector3 playerPos = transform.position;
		// The shift is MoveSpeed times 0.2 times delta time, opposite in sign to move; with speed
		// 10, move 1 and delta 0.02, x changes by -0.04.
		playerPos.x += Keeper.Instance.CurrentLevel.MoveSpeed * _baseSpeed * Time.deltaTime * - _animator.GetInteger("move");
		transform.position = playerPos;
	}

	private static KeeperRootMotion _instance;

	public static KeeperRootMotion Instance {
		get{ 
			if (_instance == null)
				_instance = FindObjectOfType(typeof(KeeperRootMotion))as KeeperRootMotion;
			return _instance;
		}
	}
}
