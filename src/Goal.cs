/*
 * Scene singleton holding the goal's reference objects: area renderers whose bounds classify where
 * a goal went in, and boundary points that BallRoot uses for its goal box test.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{

	public Renderer TopArea;
	public Renderer LeftCornerArea;
	public Renderer RightCorverArea;
	public Renderer LeftArea;
	public Renderer RightArea;

	public Transform LeftPole;
	public Transform RightPole;


	public Transform AimArea;
	public Collider AimAreaCollider;
	public Transform LeftPoint;
	public Transform RightPoint;
	public Transform TopPoint;
	public Transform BotPoint;
	public Transform BackPoint;

	public static Goal Instance {
		get{ 
			if (_instance == null)
				_instance = GameObject.FindObjectOfType(typeof(Goal))as Goal;
			return _instance;
		}
	}

	private static Goal _instance;
}
