/*
 * A global event hub held in static delegate fields, which any script can raise or subscribe to
 * without a reference to another object. Each Action field starts as an empty delegate, so it can
 * be invoked even when nobody has subscribed. Each UnityAction field starts with a default body
 * that forwards to the ControlCenter or CanvasManager singleton.
 */
using UnityEngine;

using UnityEngine.Events;

public class EventManager : MonoBehaviour {
	// Action
	public static System.Action	Shoot = delegate() {};
	public static System.Action	HitPost = delegate() {};
	public static System.Action	TouchHint = delegate() {};
	
	public static System.Action	InitStage = delegate() {};
	public static System.Action	FinishAllStarMatch = delegate() {};
	public static System.Action	QualifiedToAdvanceStage = delegate() {};
	public static System.Action	FailedToAdvanceStage = delegate() {};
	public static System.Action	CompleteAllStages = delegate() {};
	
	public static System.Action	InitMatch = delegate() {};
	public static System.Action	StartMatch = delegate() {};
	public static System.Action	EndMatch = delegate() {};
	
	public static System.Action	DoSlowMotion = delegate() {};
	
	public static System.Action	StartMovingTransform = delegate() {};
	public static System.Action	EndMovingTransform = delegate() {};
	
	public static System.Action 	UnloadPopup = delegate() {};
	
	// UnityAction
	public static UnityAction	Match = delegate() {
										// Subscribers added with += run after this default state
										// change rather than replacing it.
										ControlCenter.Instance.ChangeState(ControlCenter.State.SMMatch);
									};
	
	public static UnityAction	SelectTeam = delegate() {};
	
	public static UnityAction	Pause = delegate() {
									ControlCenter.Instance.Pause();
								};
	public static UnityAction	Resume = delegate() {
									ControlCenter.Instance.Resume();
								};
	
	public static UnityAction	EnableTestPanel = delegate() {
											CanvasManager.Instance.EnableTestPanel();
										};
	public static UnityAction	DisableTestPanel = delegate() {
											CanvasManager.Instance.DisableTestPanel();
										};
	
	// GoalEvent
	public delegate void GoalEvent(bool isFake, bool isGoal, Area area);
	/// <summary>
	/// This field has no initializer, so it stays null until something subscribes, and invoking it
	/// then throws; callers must null-check it.
	/// </summary>
	public static GoalEvent	FinishShoot;
	
	// UserDataEvent
	public delegate void ChangeProfileDataEvent(int amount);
	/// <summary>
	/// The score and cup events also start null, like FinishShoot.
	/// </summary>
	public static ChangeProfileDataEvent IncreaseScore;
	public static ChangeProfileDataEvent DecreaseScore;
	public static ChangeProfileDataEvent IncreaseCup;
}
