/*
 * Moves this transform during each physics step of a shot to where the keeper's ball is heading,
 * found by crossing the ball's velocity line with the plane at Mark. Shoot starts the tracking and
 * FinishShoot stops it. When the keeper IsStupid, random offsets and a possible mirror on x are
 * drawn at each Shoot, so the target misses the ball's real path.
 */
using UnityEngine;

public class KeeperTarget : MonoBehaviour {

	public Transform Mark;
	
	private bool _isShoot;

	/// <summary>
	/// Holds 1 or -1; a value of -1 mirrors the clamped x across the origin.
	/// </summary>
	private float _stupidFactorDirection = 1;
	private float _stupidFactorX;
	private float _stupidFactorY;

	private static KeeperTarget _instance = null;
	public static KeeperTarget Instance {
		get	{
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(KeeperTarget)) as KeeperTarget;
			}
			
			return _instance;
		}
	}
	
	private void OnEnable() {
		EventManager.Shoot += OnShoot;
		EventManager.FinishShoot += OnFinishShoot;
	}
	private void OnDisable() {
		EventManager.Shoot -= OnShoot;
		EventManager.FinishShoot -= OnFinishShoot;
	}

	private void OnShoot() {
		GetStupidFactors();
		
		_isShoot = true;
	}
	private void OnFinishShoot(bool isFake, bool isGoal, Area area) {
		_isShoot = false;
	}
	/// <summary>
	/// Detaches the same two handlers that OnDisable detaches.
	/// </summary>
	private void OnChangeFakeBall() {
		EventManager.Shoot -= OnShoot;
		EventManager.FinishShoot -= OnFinishShoot;
	}
	
	private void FixedUpdate() {
		if(!_isShoot) {
			return;
		}
		
		if(Keeper.Instance == null) {
			return;
		}
		if(Keeper.Instance.MyBall == null) {
			return;
		}
		
		// A ball that has nearly stopped sends the target to the world origin.
		if(Keeper.Instance.MyBall.MyRigidbody.velocity.sqrMagnitude <= 0.001f) {
			transform.position = Vector3.zero;
		}
		else {
			Vector3 point;
			Vector3 dirVector = Keeper.Instance.MyBall.MyRigidbody.velocity.normalized;
			// The plane passes through Mark.position with Mark.up as its normal.
			if(Math3d.LinePlaneIntersection(out point, Keeper.Instance.MyBall.MyRigidbody.position, dirVector, Mark.up, Mark.position)) {
				point.y = Mathf.Clamp(point.y, 0, 3) + _stupidFactorY;
				// For example, x = 6 clamps to 5, flips to -5 with direction -1, then an offset of
				// 0.5 gives -4.5.
				point.x = Mathf.Clamp(point.x, -5f, 5f) * _stupidFactorDirection + _stupidFactorX;
				// setting the position  mark whether the ball is going 
				transform.position = point;
			}
			else {
				// When no crossing point is found, the target takes the ball's position moved to
				// Mark's depth.
				Vector3 ballPos = Keeper.Instance.MyBall.transform.position;
				ballPos.z = Mark.position.z;
				transform.position = ballPos;
			}
		}
	}
	
	private void GetStupidFactors() {
		_stupidFactorX = _stupidFactorY = 0;
		_stupidFactorDirection = 1;
		if(Keeper.Instance.IsStupid) {
			_stupidFactorX = Random.Range(-1.5f, 1.5f);
			_stupidFactorY = Random.Range(0.2f, 1.3f);
			
			// The integer overload returns 0 or 1, so 0 is remapped to -1.
			_stupidFactorDirection = Random.Range(0, 2);
			if(_stupidFactorDirection == 0) {
				_stupidFactorDirection = -1;
			}
		}
	}
}
