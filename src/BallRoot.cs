/*
 * Drives a shot ball and decides its outcome. Shoot turns a target point into a rigidbody velocity
 * and marks the ball as shot. From the next Update the ball is tracked frame by frame against the
 * Goal singleton's bounds until it enters the goal box or counts as a miss. Both outcomes go
 * through one coroutine that starts slow motion, waits for it to end and then raises FinishShoot.
 * HitPost, called from outside, can record which post area was struck so that a later goal reports
 * that area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Random = UnityEngine.Random;


public class BallRoot : MonoBehaviour
{
	public Mode ShootMode = Mode.Bot;


	public enum Mode
	{
		Human,
		Bot,
	}
	public Transform MyShadow;
	public Rigidbody MyRigidbody;
	public TrailRenderer MyTrail;

	/// <summary>
	/// Constant forward speed of every shot; Shoot derives the sideways speed from it.
	/// </summary>
	protected float _zVelocity = 35f;
	private bool _isFake;
	private float factorUpConstant = 65536/8000f;
	protected float _factorUp;

	protected bool _isShot;
	private Vector3 _posCur;
	private Vector3 _posPrev;
	/// <summary>
	/// True from the first Update after a shot until an outcome is decided; it gates both goal
	/// checking and HitPost.
	/// </summary>
	private bool _canCheckGoal;

	/// <summary>
	/// Each of these three timers counts the seconds a miss condition has held; passing one second
	/// ends the shot as a miss.
	/// </summary>
	private float _outsideGoalTime;
	private float _noProgressTime;
	private float _wideTime;
	/// <summary>
	/// Post area recorded by HitPost; Area.None means no post was hit.
	/// </summary>
	private Area _poleArea;

	public bool IsFake {
		get {
			return _isFake;
		}
		set {
			_isFake = value;
			// Only turning fakeness on changes anything: the ball's visuals are hidden and it is
			// forced to bot mode, and setting false restores none of them.
			if (_isFake) {
				GetComponent<MeshRenderer>().enabled = false;
				MyTrail.enabled = false;
				MyShadow.gameObject.SetActive(false);
				ShootMode = Mode.Bot;
			}
		}
	}

	public Transform BallParent{ get; set; }

	protected virtual void Awake(){
		// These Time settings are global to the whole game; a fixed step of 0.008 gives 125
		// physics steps per second.
		Time.maximumDeltaTime = 0.2f;
		Time.fixedDeltaTime = 0.008f;
		BallParent = MyRigidbody.transform.parent;
		_factorUp = factorUpConstant/Screen.height;
	}

	void OnCollisionEnter(Collision other){
		string tag = other.gameObject.tag;
		if (tag.Equals("Player")||
		    tag.Equals("Obstacle")||
		    tag.Equals("Net")||
		    tag.Equals("Wall")) {
			// Of the listed tags, only a net hit changes the ball, cutting its speed to a third.
			if (tag.Equals("Net")) {
				MyRigidbody.velocity /= 3f;
			}

		}
	}
	private bool _updateFlag;

	void FixedUpdate(){
		Vector3 posShadow = MyRigidbody.transform.position;
		// The shadow follows the ball's x and z but stays just above the ground plane.
		posShadow.y = 0.015f;
		if (MyShadow.gameObject.activeSelf) {
			this.MyShadow.position = posShadow;
		}
	}


    protected virtual void Update(){
		if (_isShot) {
			// One-time setup on the first frame after Shoot; both positions start equal, so this
			// first frame counts as no forward progress.
			if (!_updateFlag) {
				_updateFlag = true;
				_wideTime =  _noProgressTime = _outsideGoalTime = 0f;
				_canCheckGoal = true;
				_posCur = _posPrev=transform.position;
				_poleArea  = Area.None;
			}
		}
        if (!_canCheckGoal)
            return;


        this._posPrev = _posCur;
		_posCur = transform.position;
		// Goal box test: z between BotPoint and BackPoint, x between LeftPoint and RightPoint, and
		// y between the ground and TopPoint.
		if (_posCur.z >= Goal.Instance.BotPoint.position.z) {
			if (_posCur.z <= Goal.Instance.BackPoint.position.z) {
				if (_posCur.x < Goal.Instance.RightPoint.position.x) {
					if (_posCur.x > Goal.Instance.LeftPoint.position.x) {
						if (_posCur.y < Goal.Instance.TopPoint.position.y && _posCur.y > 0f) {
							_outsideGoalTime = 0f;
							_canCheckGoal = false;

							Area hitArea = Area.Normal;
							// A recorded post hit wins; otherwise the first area renderer whose
							// bounds hold the ball is used, in this order, with Normal if none
							// does.
							if (_poleArea != Area.None)
								hitArea = _poleArea;
							else if (Goal.Instance.TopArea.bounds.Contains(_posCur)) {
								hitArea = Area.Top;
							} else if (Goal.Instance.LeftArea.bounds.Contains(_posCur)) {
								hitArea = Area.Left;
							} else if (Goal.Instance.RightArea.bounds.Contains(_posCur)) {
								hitArea = Area.Right;
							} else if (Goal.Instance.LeftCornerArea.bounds.Contains(_posCur)) {
								hitArea = Area.CornerLeft;
							} else if (Goal.Instance.RightCorverArea.bounds.Contains(_posCur)) {
								hitArea = Area.CornerRight;
							}
							StartCoroutine(IESendEventFinishShoot(IsFake, true,hitArea));
							return;

						}
					}
				}
			}
			// Staying past the goal line but outside the box for over a second counts as a miss.
			_outsideGoalTime += Time.deltaTime;
			if (_outsideGoalTime > 1) {
				_canCheckGoal = false;
				StartCoroutine(IESendEventFinishShoot(IsFake,false,Area.None));
			}

		} else {
			if (_posCur.z > _posPrev.z) {
				_noProgressTime = 0f;

				// The allowed sideways offset shrinks as the ball slows: squared speed under 0.3
				// allows 0, under 2 allows 4, otherwise 10. At squared speed 1 and x = 5 the ball
				// is too wide.
				float limitPos = 10;
				if (MyRigidbody.velocity.sqrMagnitude < 0.3f) {
					limitPos = 0;
				} else if (MyRigidbody.velocity.sqrMagnitude < 2) {
					limitPos = 4;
				}

				if (Mathf.Abs(_posCur.x) > limitPos) {
					// Wide time only grows while the ball drifts further out or has nearly
					// stopped; returning here skips the reset below.
					if (Mathf.Abs(_posCur.x) > Mathf.Abs(_posPrev.x) || MyRigidbody.velocity.sqrMagnitude < 0.3f) {
						_wideTime += Time.deltaTime;
						if (_wideTime > 1) {
							_canCheckGoal = false;
							StartCoroutine(IESendEventFinishShoot(IsFake,false,Area.None));
						}
						return;
					}
				}
				_wideTime = 0;
			} else {
				// Not moving forward for over a second ends the shot as a miss.
				_noProgressTime += Time.deltaTime;
				if (_noProgressTime > 1) {
					_canCheckGoal = false;
					StartCoroutine(IESendEventFinishShoot(IsFake,false,Area.None));
				}

			}
		}
	}

	private IEnumerator IESendEventFinishShoot (bool isFake, bool isGoal,Area area){
		EventManager.DoSlowMotion ();
        // Waits one physics step before polling IsSlowMotion, then one frame at a time until slow
        // motion ends.
        yield return new WaitForFixedUpdate();
        while (SlowMotion.Instance.IsSlowMotion)
        {
            yield return null;
        }

        if (EventManager.FinishShoot != null)
	        EventManager.FinishShoot (isFake,isGoal,area);
	}

	public void HitPost(Area poleArea,Vector3 contactPoint) {
		// Ignored before tracking starts and once an outcome is decided.
		if (_canCheckGoal) {
			_poleArea = poleArea;
			EventManager.HitPost ();
		}
	}

	public void Shoot(Vector3 hitPoint){
		_isShot = true;
		float sourceY = hitPoint.y;
		// The target's height is kept apart for the vertical speed; the flattened point is taken
		// into the rigidbody's local space to get its direction.
		hitPoint.y = 0;
		hitPoint = MyRigidbody.transform.InverseTransformPoint(hitPoint);

		Vector3 hitNormal = hitPoint;
		hitNormal.Normalize();

		// For a unit local direction (x, z) this angle is measured from the z axis, so its tangent
		// is x/z. For a local target (5, 0, 10), atan2 gives 63.43 degrees, theta is 26.57, its
		// tangent is 0.5 and velocityX is 35 * 0.5 = 17.5.
		float thetaX = 90f - Mathf.Atan2 (hitNormal.z, hitNormal.x) * Mathf.Rad2Deg;
		float velocityX = _zVelocity * Mathf.Tan (thetaX * Mathf.Deg2Rad);

		// Vertical speed is 3.5 times the height gap, so a target 1.5 above the ball gives 5.25.
		float velocityY = (sourceY - transform.position.y) * 3.5f;



		MyRigidbody.velocity = new Vector3(velocityX, velocityY, _zVelocity);

		// Spin about the vertical axis equals the sideways speed.
		MyRigidbody.angularVelocity = new Vector3 (0, velocityX, 0);

		if(EventManager.Shoot!=null)
			EventManager.Shoot ();
	}



	public virtual void Reset() {
		// Only the position is set here.
		transform.position = Settings.Vars.BallDefaultPos;
	}

	private static BallRoot _instance;

	/// <summary>
	/// Looks the instance up in the scene on first use and caches it; returns null if none exists.
	/// </summary>
	public static BallRoot Instance {
		get{ 
			if (_instance == null)
				_instance = FindObjectOfType(typeof(BallRoot))as BallRoot;
			return _instance;
		}
	}
}
