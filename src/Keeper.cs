using UnityEngine;

/// <summary>
/// Steps toward KeeperTarget's x while its ball flies at the goal; saves by standing in the way.
/// </summary>
public class Keeper : MonoBehaviour {
	public class Level {
		public float MoveSpeed;
		public bool IsStupid;

		public Level(float moveSpeed, bool isStupid) {
			MoveSpeed = moveSpeed;
			IsStupid = isStupid;
		}
	}

	/// <summary>
	/// Levels 1 to 7 in order: 1 to 5 are the opponents, 6 the all-star team and 7 the player's own
	/// keeper. KeeperRootMotion moves MoveSpeed * 0.2 per second, so level 7 covers 3 m in the 0.3 s
	/// a shot flies.
	/// </summary>
	private static readonly Level[] _levels = new Level[] {
		new Level(15f, true),
		new Level(20f, true),
		new Level(25f, true),
		new Level(30f, false),
		new Level(35f, false),
		new Level(42f, false),
		new Level(50f, false)
	};

	private float _deadZone = 0.2f;

	public Ball MyBall { get; set; }
	public Level CurrentLevel { get; private set; }
	public int IsTouchedTheBall { get; set; }

	public bool IsStupid {
		get { return CurrentLevel.IsStupid; }
	}

	private Animator _animator;
	private Renderer _renderer;
	private Material _ownMaterial;
	private Vector3 _startPos;

	private static Keeper _instance;
	public static Keeper Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(Keeper)) as Keeper;
			}
			return _instance;
		}
	}

	void Awake() {
		_animator = GetComponent<Animator>();
		_renderer = GetComponent<Renderer>();
		_ownMaterial = _renderer.material;
		_startPos = transform.localPosition;
		SetLevel(Settings.Vars.OppoLevel);
	}

	void Update() {
		_animator.SetInteger("move", GetMoveDirection());
	}

	void OnCollisionEnter(Collision other) {
		Ball ball = other.gameObject.GetComponent<Ball>();
		if (ball != null && !ball.IsFake) {
			IsTouchedTheBall = 1;
		}
	}

	/// <summary>
	/// 1 moves toward -x and -1 toward +x, as KeeperRootMotion reads it.
	/// </summary>
	private int GetMoveDirection() {
		if (MyBall == null || KeeperTarget.Instance == null) {
			return 0;
		}

		bool isFlyingToGoal = MyBall.MyRigidbody.velocity.z > 0
			&& MyBall.transform.position.z < Goal.Instance.BotPoint.position.z;
		if (!isFlyingToGoal) {
			return 0;
		}

		float deltaX = KeeperTarget.Instance.transform.position.x - transform.position.x;
		if (Mathf.Abs(deltaX) <= _deadZone) {
			return 0;
		}
		return deltaX < 0 ? 1 : -1;
	}

	public void SetLevel(int level) {
		CurrentLevel = _levels[Mathf.Clamp(level, 1, _levels.Length) - 1];
	}

	/// <summary>
	/// The opponent's keeper wears the skin drawn for the match; the player's keeper keeps its own.
	/// </summary>
	public void SetUniform() {
		Material material = _ownMaterial;
		if (MatchLoader.Instance.CurrentState == MatchLoader.State.SMShooter && ResourcePool.Instance.OppoSkins.Count > 0) {
			material = ResourcePool.Instance.OppoSkins[MatchLoader.Instance.TeamBUniformIndex];
		}
		_renderer.material = material;
	}

	public void Reset() {
		transform.localPosition = _startPos;
		_animator.SetInteger("move", 0);
		IsTouchedTheBall = 0;
	}
}
