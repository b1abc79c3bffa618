/*
 * Specialises BallRoot with a shoot direction, an ease type and a one-time entry point that lets
 * bot code shoot the ball once.
 */
using UnityEngine;

public class Ball : BallRoot
{

	public AnimationCurve Curve;
	/// <summary>
	/// Cleared by the first ShootByBot call and not set back anywhere in this class, so later calls
	/// return without shooting.
	/// </summary>
	private bool _shootFlag = true;

	public Interpolate.EaseType EaseType{ get; private set; }

	public Direction ShootDirection { get; private set; }

	protected override void Awake(){
		base.Awake ();
		ShootDirection =  Direction.Both;
		EaseType = Interpolate.EaseType.EaseInOutCubic;
	}

	protected override void Update(){
		base.Update ();
	}


	public void ShootByBot(Vector3 hitPoint) {
		if (!_shootFlag)
			return;
		_shootFlag = false;
		Shoot(hitPoint);
	}

}
