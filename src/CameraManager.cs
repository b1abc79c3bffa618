/*
 * Switches the main camera between a wide default view and a closer front view. Awake hides the
 * front and back cameras and places the front view four units before the ball's default position
 * along z. Each coroutine starts three linear iTween animations of one second, for position,
 * rotation and field of view, and each animation sets its own flag on completion. The coroutine
 * then yields frames while none of the three flags is set, so callers can run it as a coroutine
 * and wait on it.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour
{
	public Camera MainCamera;
	public Camera FrontCamera;
	public Camera BackCamera;
	private float _distanceToBall = -5;
	private float _distanceToGround = 1.7f;
	private Vector3 _mainPos = new Vector3(0,1.7f,-120f);
	private Vector3 _mainRot = new Vector3(0, 0, 0);
	private float _mainFOV = 80;

	private Vector3 _frontPos = new Vector3(0,1.7f,-18f);
	private Vector3 _frontRot = new Vector3(6f, 0,0);
	private float _frontFOV = 40;

	private Vector3 _backPos = new Vector3(0,1.94f,1.89f);
	private Vector3 _backRot = new Vector3(10.64f, 180,0);
	private float _backFOV = 40;

	private float _animationTime = 1f;
	public Camera[] _camerasMain;

	private static CameraManager _instance;

	private void Awake(){
		FrontCamera.gameObject.SetActive(false);
		BackCamera.gameObject.SetActive(false);
		// The front view is placed relative to the ball's default spot, so changing that default
		// also moves this view.
		_frontPos.z = Settings.Vars.BallDefaultPos.z-4;
	}


	public IEnumerator IEMoveMainCameraToFrontPos(){
		// This changes iTween's global default ease for every later tween too.
		iTween.Defaults.easeType = iTween.EaseType.linear;
		bool isMoveCompleted = false;
		bool isRotateCompleted = false;
		bool isFOVCompleted = false;


		iTween.MoveTo(MainCamera.gameObject,iTween.Hash("position",_frontPos,"time",_animationTime,
			"oncomplete",
			(System.Action<object>)(a=>
				{
					isMoveCompleted = true;
					return;
				})));

		iTween.RotateTo(MainCamera.gameObject,iTween.Hash("rotation",_frontRot,"time",_animationTime,
			"oncomplete",
			(System.Action<object>)(a=>
				{
					isRotateCompleted = true;
					return;
				})));
			
		// Field of view is not part of the transform, so it is tweened as a plain value from 80 to
		// 40 and applied on each update.
		iTween.ValueTo(MainCamera.gameObject, 
			iTween.Hash(
				"from", _mainFOV, "to", _frontFOV, "time", _animationTime, 
				"onupdate", (System.Action<object>)(x => MainCamera.fieldOfView = (float)x),
				"oncomplete",(System.Action<object>)(
					a=>
					{
						isFOVCompleted = true;
						return;
					}
					)
				));

		while (!isMoveCompleted &&
		!isRotateCompleted &&
		!isFOVCompleted) {
			yield return null;
		}

	}


	public IEnumerator IEMoveMainCameraToDefaultPos(){
		iTween.Defaults.easeType = iTween.EaseType.linear;
		bool isMoveCompleted = false;
		bool isRotateCompleted = false;
		bool isFOVCompleted = false;

		iTween.MoveTo(MainCamera.gameObject,
			iTween.Hash(
				"position",_mainPos,
				"time",_animationTime,
				"oncomplete",(System.Action<object>)(a=>
				{
					isMoveCompleted = true;
					return;
				})));

		iTween.RotateTo(MainCamera.gameObject,iTween.Hash("rotation",_mainRot,"time",_animationTime,
			"oncomplete",
			(System.Action<object>)(
				a=>
				{
					isRotateCompleted = true;
					return;
				})));

		// Reverses the front tween, taking the field of view from 40 back to 80.
		iTween.ValueTo(MainCamera.gameObject, 
			iTween.Hash("from", _frontFOV, "to", _mainFOV, "time", _animationTime, 
				"onupdate", (System.Action<object>)(x => MainCamera.fieldOfView = (float)x),
				"oncomplete",(System.Action<object>)(
					a=>
					{
						isFOVCompleted = true;
						return;
					}
				)
			));
		while (!isMoveCompleted &&
			   !isRotateCompleted &&
			   !isFOVCompleted) {
			yield return null;
		}

	}



	/// <summary>
	/// Found in the scene on first use and cached; null if no CameraManager exists.
	/// </summary>
	public static CameraManager Instance {
		get{ 
			if (_instance == null)
				_instance = FindObjectOfType(typeof(CameraManager))as CameraManager;
			return _instance;
		}
	}
}
