// Stand-in for the game's Unity scene and prefabs, which are not part of the source: builds in code
// every object and reference the scripts read. Missing art is a blank placeholder (an Image, a
// MeshRenderer or a named Material or AudioClip with nothing behind it).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ServiceManager;

public static class Scene
{
	/// <summary>
	/// Hidden root that every prefab template goes under. It is never activated, so components on
	/// templates never wake. Each Build method must set it before anything calls Prefab.
	/// </summary>
	static Transform _prefabs;
	/// <summary>
	/// Set by GoalRoot and read by Target, so GoalRoot has to run first.
	/// </summary>
	static Transform _keeperPlane;
	/// <summary>
	/// Set by Cameras and handed to ControlCenter by Control, which must be built later.
	/// </summary>
	static AudioListener _listener;

	#region Building blocks
	/// <summary>
	/// A new object placed under its parent before any component is added, so that nothing wakes
	/// under an inactive parent; a root starts inactive until the scene is complete.
	/// </summary>
	static GameObject Node(string name, Transform parent, bool ui = true) {
		// ui gives a RectTransform for canvas objects; 3D objects pass false and get a plain
		// Transform.
		var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// A child is parented with false, so its local values stay as they are and are not
		// adjusted to hold a world position.
		if (parent == null)
			go.SetActive(false);
		else
			go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// Position and scale are set after parenting, so both are local to the parent; the goal parts,
	/// for instance, are placed relative to the Goal root at the origin.
	/// </summary>
	static GameObject Node(string name, Transform parent, Vector3 position, Vector3 scale) {
		GameObject go = Node(name, parent, false);
		go.transform.localPosition = position;
		go.transform.localScale = scale;
		return go;
	}

	static Text Label(string name, Transform parent, string text = "") {
		Text label = Node(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The blank Image is added before the Button, so the object already has a graphic when the
	/// Button is attached.
	/// </summary>
	static Button Btn(string name, Transform parent) {
		GameObject go = Node(name, parent);
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	/// <summary>
	/// Templates are UI nodes under the hidden root, so _prefabs must already exist.
	/// </summary>
	static GameObject Prefab(string name) => Node(name, _prefabs);

	/// <summary>
	/// The clip has no curves, only the object's name and a length in seconds, so playing it
	/// changes nothing and ends after that time: 0.5 for the star and cup icons, 1 for
	/// EffectIncreaseScore.
	/// </summary>
	static Animation Anim(GameObject go, float length) {
		Animation animation = go.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = go.name, length = length };
		return animation;
	}

	/// <summary>
	/// The tag is how the scripts tell hits apart (Ground, Net, Obstacle, Keeper or Untagged). The
	/// collider keeps its default unit size, so its extent follows the scale: the ground is centred
	/// at y -0.5 with height 1, which puts its top face at y 0.
	/// </summary>
	static Transform Box(string name, Transform parent, Vector3 position, Vector3 scale, string tag) {
		GameObject go = Node(name, parent, position, scale);
		go.tag = tag;
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>();
		return go.transform;
	}
	#endregion

	/// <summary>
	/// The game scene; the roots wake in an order in which each finds what it reads.
	/// </summary>
	public static void Build() {
		// Created before any builder runs, because Services and Prefabs put their templates under
		// it.
		_prefabs = Node("Prefabs", null).transform;
		// The initializer calls the builders from left to right, and this matters beyond waking:
		// GoalRoot sets _keeperPlane before Target reads it, and Cameras sets _listener before
		// Control reads it. Resources here is this class's own builder, not UnityEngine.Resources.
		GameObject[] roots = {
			Language(), Profile(), Audio(), Prefabs(), Resources(), SlowMotionRoot(), Cameras(), Pitch(), GoalRoot(), Target(),
			Match(), Services(), Canvas(), Control()
		};
		// Activation follows the array, so LanguageManager wakes first and ControlCenter last.
		// _prefabs is not in the list and stays asleep.
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	/// <summary>
	/// The ads debug screen (ServiceManager.Test) with the services it asks.
	/// </summary>
	public static void BuildAdsTest() {
		// Needed because Services puts its templates under _prefabs.
		_prefabs = Node("Prefabs", null).transform;
		GameObject services = Services();
		GameObject test = Node("Test", null);
		test.AddComponent<Test>();
		// Services wakes before Test, so the managers exist when the debug screen wakes.
		services.SetActive(true);
		test.SetActive(true);
	}

	static GameObject Language() {
		GameObject go = Node("LanguageManager", null);
		go.AddComponent<LanguageManager>();
		return go;
	}

	static GameObject Profile() {
		GameObject go = Node("ProfileManager", null);
		go.AddComponent<ProfileManager>();
		return go;
	}

	static GameObject Audio() {
		GameObject go = Node("AudioManager", null);
		AudioManager audio = go.AddComponent<AudioManager>();
		// Two sources sit on one object: the first is assigned as the music source, the second as
		// the sound source.
		audio.MusicSource = go.AddComponent<AudioSource>();
		audio.SoundSource = go.AddComponent<AudioSource>();
		// These clips carry only a name and no audio data.
		audio.HomeBgClip = new AudioClip("HomeBg");
		audio.WhistleClip = new AudioClip("Whistle");
		audio.PopupClip = new AudioClip("Popup");
		return go;
	}

	static GameObject Resources() {
		GameObject go = Node("ResourcePool", null);
		ResourcePool pool = go.AddComponent<ResourcePool>();
		// The loop runs from 1 to 3 inclusive, giving OppoSkin1, OppoSkin2 and OppoSkin3.
		for (int i = 1; i <= 3; i++)
			pool.OppoSkins.Add(new Material("OppoSkin" + i));
		return go;
	}

	static GameObject SlowMotionRoot() {
		GameObject go = Node("SlowMotion", null);
		go.AddComponent<SlowMotion>();
		return go;
	}

	static GameObject Cameras() {
		GameObject go = Node("CameraManager", null, false);
		CameraManager manager = go.AddComponent<CameraManager>();
		manager.MainCamera = Node("MainCamera", go.transform, new Vector3(0, 1.7f, -120), Vector3.one).AddComponent<Camera>();
		// Camera.main finds the camera that has the MainCamera tag.
		manager.MainCamera.tag = "MainCamera";
		manager.MainCamera.fieldOfView = 80;
		// The only listener in the scene; it is kept for Control.
		_listener = manager.MainCamera.gameObject.AddComponent<AudioListener>();
		// The front and back cameras sit at the root's origin with default settings; only the main
		// camera is listed in _camerasMain.
		manager.FrontCamera = Node("FrontCamera", go.transform, false).AddComponent<Camera>();
		manager.BackCamera = Node("BackCamera", go.transform, false).AddComponent<Camera>();
		manager._camerasMain = new[] { manager.MainCamera };
		return go;
	}

	static GameObject Pitch() {
		GameObject go = Node("Pitch", null, false);
		Box("Ground", go.transform, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), "Ground");
		return go;
	}

	/// <summary>
	/// A 7.32 by 2.44 goal on the line z = 0, its net 2 deep, the aim area a little wider and higher.
	/// </summary>
	static GameObject GoalRoot() {
		GameObject go = Node("Goal", null, false);
		Transform t = go.transform;
		Goal goal = go.AddComponent<Goal>();
		// Each post is 0.12 thick and centred at x ±3.72, so its inner face is at ±3.66 and the
		// opening is 7.32 wide. Its height of 2.5, centred at 1.25, stands it on the ground.
		goal.LeftPole = Post("LeftPole", t, new Vector3(-3.72f, 1.25f, 0), new Vector3(0.12f, 2.5f, 0.12f), Area.CornerLeft);
		goal.RightPole = Post("RightPole", t, new Vector3(3.72f, 1.25f, 0), new Vector3(0.12f, 2.5f, 0.12f), Area.CornerRight);
		// The crossbar is centred at y 2.5 and is 0.12 thick, so its underside is at 2.44. It gets
		// a Pole for the top, but it is not stored on the Goal.
		Post("Crossbar", t, new Vector3(0, 2.5f, 0), new Vector3(7.56f, 0.12f, 0.12f), Area.Top);
		// The back net is centred at z 2.05 and is 0.1 thick, so its front face is at z 2,
		// matching BackPoint. The side nets span z -0.05 to 2.05, and the top net sits just over
		// the crossbar, from 2.56 to 2.66.
		Box("Net", t, new Vector3(0, 1.25f, 2.05f), new Vector3(7.56f, 2.5f, 0.1f), "Net");
		Box("NetLeft", t, new Vector3(-3.83f, 1.25f, 1), new Vector3(0.1f, 2.5f, 2.1f), "Net");
		Box("NetRight", t, new Vector3(3.83f, 1.25f, 1), new Vector3(0.1f, 2.5f, 2.1f), "Net");
		Box("NetTop", t, new Vector3(0, 2.61f, 1), new Vector3(7.56f, 0.1f, 2.1f), "Net");
		// Markers on the inner edges of the opening at ground level: ±3.66 are the posts' inner
		// faces and 2.44 is the crossbar's underside.
		goal.LeftPoint = Node("LeftPoint", t, new Vector3(-3.66f, 0, 0), Vector3.one).transform;
		goal.RightPoint = Node("RightPoint", t, new Vector3(3.66f, 0, 0), Vector3.one).transform;
		goal.TopPoint = Node("TopPoint", t, new Vector3(0, 2.44f, 0), Vector3.one).transform;
		goal.BotPoint = Node("BotPoint", t, Vector3.zero, Vector3.one).transform;
		goal.BackPoint = Node("BackPoint", t, new Vector3(0, 0, 2), Vector3.one).transform;
		// The five zones tile the opening. TopArea covers x -2.4 to 2.4 and y 1.6 to 2.44. The
		// side areas cover x 2.4 to 3.66 on each side, up to y 1.6, and the corner areas cover the
		// same x above 1.6. Only the lower middle, x -2.4 to 2.4 below y 1.6, has no zone.
		goal.TopArea = Zone("TopArea", t, 0, 2.02f, 4.8f, 0.84f);
		goal.LeftArea = Zone("LeftArea", t, -3.03f, 0.8f, 1.26f, 1.6f);
		goal.RightArea = Zone("RightArea", t, 3.03f, 0.8f, 1.26f, 1.6f);
		goal.LeftCornerArea = Zone("LeftCornerArea", t, -3.03f, 2.02f, 1.26f, 0.84f);
		goal.RightCorverArea = Zone("RightCornerArea", t, 3.03f, 2.02f, 1.26f, 0.84f);
		// A trigger box 10 wide and 3 high from the ground up. It reaches 1.34 past each post and
		// 0.56 above the bar.
		goal.AimArea = Box("AimArea", t, new Vector3(0, 1.5f, 0), new Vector3(10, 3, 0.1f), "Untagged");
		goal.AimAreaCollider = goal.AimArea.GetComponent<BoxCollider>();
		goal.AimAreaCollider.isTrigger = true;
		// Rotating 90 degrees about x turns its local y axis to point along +z. Its local x-z
		// plane therefore stands upright, parallel to the goal line and 0.3 in front of it, at the
		// same depth as the keeper body.
		_keeperPlane = Node("KeeperPlane", t, new Vector3(0, 0, -0.3f), Vector3.one).transform;
		_keeperPlane.localRotation = Quaternion.Euler(90, 0, 0);
		return go;
	}

	/// <summary>
	/// Posts are tagged Obstacle, and through Pole each records which part of the goal it borders.
	/// </summary>
	static Transform Post(string name, Transform parent, Vector3 position, Vector3 scale, Area area) {
		Transform post = Box(name, parent, position, scale, "Obstacle");
		post.gameObject.AddComponent<Pole>().MyArea = area;
		return post;
	}

	/// <summary>
	/// Zones have a renderer but no collider. Each is centred at z 1 with depth 2, so it spans from
	/// the goal line to the back net.
	/// </summary>
	static Renderer Zone(string name, Transform parent, float x, float y, float width, float height) =>
		Node(name, parent, new Vector3(x, y, 1), new Vector3(width, height, 2)).AddComponent<MeshRenderer>();

	static GameObject Target() {
		GameObject go = Node("KeeperTarget", null, false);
		go.AddComponent<KeeperTarget>().Mark = _keeperPlane;
		return go;
	}

	static GameObject Match() {
		GameObject go = Node("MatchLoader", null, false);
		MatchLoader match = go.AddComponent<MatchLoader>();
		// Empty holders that carry no components of their own.
		match.BallHolder = Node("BallHolder", go.transform, false).transform;
		match.KeeperHolder = Node("KeeperHolder", go.transform, false).transform;
		return go;
	}

	static GameObject Services() {
		GameObject go = Node("CustomServicesLoader", null);
		CustomServicesLoader loader = go.AddComponent<CustomServicesLoader>();
		// These templates sit under the never-activated _prefabs, so AdsManager, ParseInitialize
		// and PushBehaviour do not wake here.
		loader.AdsManager = Prefab("AdsManager");
		loader.AdsManager.AddComponent<AdsManager>();
		loader.ParseInitialize = Prefab("ParseInitialize");
		loader.ParseInitialize.AddComponent<ParseInitialize>();
		loader.ParseInitialize.AddComponent<PushBehaviour>();
		// AdwordsConversionTracking and CrossPromoManager are bare nodes with no components.
		loader.AdwordsConversionTrackingPrefab = Prefab("AdwordsConversionTracking");
		loader.CrossPromoManager = Prefab("CrossPromoManager");
		// Fully qualified because this class defines its own Resources method. Resources.Load
		// gives null when no asset exists at that path in a Resources folder.
		loader.settingsAsset = UnityEngine.Resources.Load<TextAsset>("Data/default_settings");
		return go;
	}

	static GameObject Control() {
		GameObject go = Node("ControlCenter", null, false);
		go.AddComponent<ControlCenter>().MyAudioListener = _listener;
		return go;
	}

	#region Canvas
	static GameObject Canvas() {
		GameObject go = Node("Canvas", null);
		Transform t = go.transform;
		CanvasManager canvas = go.AddComponent<CanvasManager>();
		// Empty controllers with no states.
		canvas.ButtonAnimatorController = new RuntimeAnimatorController();
		canvas.PopupAnimatorController = new RuntimeAnimatorController();
		canvas.Background = Node("Background", t).transform;
		canvas.Background.gameObject.AddComponent<Image>();
		canvas.TournamentsHolder = Node("TournamentsHolder", t).transform;
		canvas.TeamsHolder = Node("TeamsHolder", t).transform;
		canvas.ScheduleHolder = Node("ScheduleHolder", t).transform;
		Node("ControlArea", t).AddComponent<ControlAreaLoader>();

		canvas.MyTopMenuLoader = TopMenu(t);
		Transform botMenu = canvas.BotMenu = Node("BotMenu", t).transform;
		canvas.BackBtn = Btn("BackBtn", botMenu);
		canvas.SettingsBtn = Btn("SettingsBtn", botMenu);
		canvas.StartBtn = Btn("StartBtn", botMenu);
		canvas.PlayBtn = Btn("PlayBtn", botMenu);
		canvas.MatchBtn = Btn("MatchBtn", botMenu);
		canvas.MatchBtnText = Label("MatchBtnText", canvas.MatchBtn.transform);
		canvas.NextStageBtn = Btn("NextStageBtn", botMenu);
		canvas.NextStageBtnText = Label("NextStageBtnText", canvas.NextStageBtn.transform);
		canvas.RetryBtn = Btn("RetryBtn", botMenu);
		Transform topBar = Node("TopBar", t).transform;
		canvas.StarIconAnimation = Anim(Node("StarIcon", topBar), 0.5f);
		canvas.Score = Label("Score", topBar, "0");
		canvas.CupIconAnimation = Anim(Node("CupIcon", topBar), 0.5f);
		canvas.Cup = Label("Cup", topBar, "0");

		canvas.BotMenuInGame = Node("BotMenuInGame", t).transform;
		canvas.PauseBtn = Btn("PauseBtn", canvas.BotMenuInGame);
		canvas.ScoreText = Label("ScoreText", canvas.BotMenuInGame, "0");
		// A bare Slider with no fill, handle or background children.
		canvas.AIShootSlider = Node("AIShootSlider", t).AddComponent<Slider>();
		canvas.TestBtn = Btn("TestBtn", t);
		canvas.TestHolder = Node("TestHolder", t).transform;
		canvas.MessageHolder = Node("MessageHolder", t).transform;

		// The holder carries an Image and a Button on the same object, so the whole holder is a
		// clickable area drawn behind its popups. PopupUtils activates it before parenting each
		// popup.
		GameObject popupHolder = Node("PopupHolder", t);
		popupHolder.AddComponent<Image>();
		canvas.PopupHolder = popupHolder.transform;
		canvas.PopupHolderBtn = popupHolder.AddComponent<Button>();
		canvas.WhiteMask = Node("WhiteMask", t).transform;
		canvas.Mask = Node("Mask", t).transform;
		canvas.MaskCanvasGroup = canvas.Mask.gameObject.AddComponent<CanvasGroup>();
		return go;
	}

	static TopMenuLoader TopMenu(Transform parent) {
		GameObject go = Node("TopMenu", parent);
		TopMenuLoader menu = go.AddComponent<TopMenuLoader>();
		menu.LeftTeamName = Label("LeftTeamName", go.transform);
		menu.LeftScore = Label("LeftScore", go.transform);
		// Five labels per side, each starting as "-".
		menu.LeftKickIcons = KickIcons("LeftKick", go.transform);
		menu.RightTeamName = Label("RightTeamName", go.transform);
		menu.RightScore = Label("RightScore", go.transform);
		menu.RightKickIcons = KickIcons("RightKick", go.transform);
		return menu;
	}

	static Text[] KickIcons(string name, Transform parent) {
		var icons = new Text[5];
		// Names count from 1, giving LeftKick1 to LeftKick5.
		for (int i = 0; i < icons.Length; i++)
			icons[i] = Label(name + (i + 1), parent, "-");
		return icons;
	}
	#endregion

	#region Prefabs
	static GameObject Prefabs() {
		// PrefabPool itself is among the activated roots, while the templates it points to live
		// under _prefabs.
		GameObject go = Node("PrefabPool", null);
		PrefabPool pool = go.AddComponent<PrefabPool>();
		pool.TournamentManager = Prefab("TournamentManager");
		pool.TournamentManager.AddComponent<TournamentManager>();
		pool.BallPrefab = BallPrefab();
		pool.KeeperPrefab = KeeperPrefab();
		// The hint is a 0.6 cube trigger, so it reports overlaps without blocking anything.
		pool.Hint = Box("Hint", _prefabs, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), "Untagged").gameObject;
		pool.Hint.GetComponent<BoxCollider>().isTrigger = true;
		pool.EffectIncreaseScore = EffectIncreaseScore();
		pool.EffectShootResult = EffectShootResult();
		pool.TestPanel = TestPanel();

		pool.TournamentPnl = Panel<TournamentPnlLoader>("TournamentPnl", (l, c) => l.Content = c);
		pool.TournamentItem = TournamentItem();
		pool.TeamsPnl = Panel<TeamsPnlLoader>("TeamsPnl", (l, c) => l.Content = c);
		pool.SelectionGroup = SelectionGroup();
		pool.SelectionGroupItem = SelectionGroupItem();
		pool.SchedulePrefab = Schedule();
		pool.GroupStage = GroupStage();
		pool.StageGroupItem = StageGroupItem();
		// Slot counts halve with each round: 8, 4, 2, 1.
		pool.KnockoutR16Prefab = Knockout<KnockoutR16Loader>("KnockoutR16", 8, (l, s) => l.MatchSlots = s);
		pool.KnockoutQuarterFinalsPrefab = Knockout<KnockoutQuarterFinalsLoader>("KnockoutQuarterFinals", 4, (l, s) => l.MatchSlots = s);
		pool.KnockoutSemiFinalsPrefab = Knockout<KnockoutSemiFinalsLoader>("KnockoutSemiFinals", 2, (l, s) => l.MatchSlots = s);
		pool.KnockoutFinalPrefab = Knockout<KnockoutFinalLoader>("KnockoutFinal", 1, (l, s) => l.MatchSlots = s);
		pool.KnockoutMatchInfoPrefab = KnockoutMatchInfo();

		pool.PopupMessage = PopupMessage();
		pool.PopupConfirm = PopupConfirm();
		pool.PopupSettings = PopupSettings();
		pool.PopupGuide = PopupGuide();
		return go;
	}

	/// <summary>
	/// Child 0 is the ball (22 cm) on the penalty spot, child 1 its shadow.
	/// </summary>
	static GameObject BallPrefab() {
		GameObject root = Node("BallPrefab", _prefabs, false);
		// The sphere collider keeps its default radius of 0.5, which the 0.22 scale turns into
		// 0.11, a ball 0.22 across.
		GameObject go = Node("Ball", root.transform, Settings.Vars.BallDefaultPos, new Vector3(0.22f, 0.22f, 0.22f));
		go.tag = "Ball";
		Rigidbody body = go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>();
		go.AddComponent<MeshRenderer>();
		TrailRenderer trail = go.AddComponent<TrailRenderer>();
		// The shadow is a little wider than the ball and almost flat at 0.01 high, placed at the
		// root's origin.
		Transform shadow = Node("Shadow", root.transform, Vector3.zero, new Vector3(0.25f, 0.01f, 0.25f)).transform;
		shadow.gameObject.AddComponent<MeshRenderer>();
		// Ball is added last and its references are filled right after. Under the inactive
		// template root it does not wake, so nothing runs before they are set.
		Ball ball = go.AddComponent<Ball>();
		ball.MyRigidbody = body;
		ball.MyTrail = trail;
		ball.MyShadow = shadow;
		ball.Curve = new AnimationCurve();
		return root;
	}

	/// <summary>
	/// Child 0 is the keeper, a 1 m by 1.9 m body standing just in front of the goal line.
	/// </summary>
	static GameObject KeeperPrefab() {
		GameObject root = Node("KeeperPrefab", _prefabs, false);
		// The box centre at y 0.95 with height 1.9 puts the feet on the ground. Its depth of 0.4,
		// centred at z -0.3, spans z -0.5 to -0.1.
		Transform keeper = Box("Keeper", root.transform, new Vector3(0, 0.95f, -0.3f), new Vector3(1f, 1.9f, 0.4f), "Keeper");
		keeper.GetComponent<Renderer>().material = new Material("KeeperSkin");
		// The Animator has no controller assigned.
		keeper.gameObject.AddComponent<Animator>();
		keeper.gameObject.AddComponent<KeeperRootMotion>();
		keeper.gameObject.AddComponent<Keeper>();
		return root;
	}

	static GameObject EffectIncreaseScore() {
		GameObject go = Prefab("EffectIncreaseScore");
		EffectIncreaseScoreLoader loader = go.AddComponent<EffectIncreaseScoreLoader>();
		loader.MyText = Label("IncreaseScoreText", go.transform);
		loader.MyAnimation = Anim(go, 1);
		return go;
	}

	static GameObject EffectShootResult() {
		GameObject go = Prefab("EffectShootResult");
		EffectShootResultLoader loader = go.AddComponent<EffectShootResultLoader>();
		GameObject image = Node("ResultImage", go.transform);
		loader.MyImage = image.AddComponent<Image>();
		loader.MyImageCG = image.AddComponent<CanvasGroup>();
		loader.MyText = Label("ResultText", go.transform);
		loader.PositiveColor = Color.green;
		loader.NegativeColor = Color.red;
		return go;
	}

	static GameObject TestPanel() {
		GameObject go = Prefab("TestPanel");
		((RectTransform)go.transform).anchoredPosition = new Vector2(-1000, 0);
		TestPanelLoader loader = go.AddComponent<TestPanelLoader>();
		loader.SimulateBtn = Btn("SimulateBtn", go.transform);
		loader.SimulateBtnText = Label("SimulateBtnText", loader.SimulateBtn.transform);
		return go;
	}

	/// <summary>
	/// T is the loader type; setContent stores the new Content child in that loader's own field.
	/// </summary>
	static GameObject Panel<T>(string name, Action<T, Transform> setContent) where T : Component {
		GameObject go = Prefab(name);
		setContent(go.AddComponent<T>(), Node("Content", go.transform).transform);
		return go;
	}

	static GameObject TournamentItem() {
		GameObject go = Prefab("TournamentItem");
		TournamentItemLoader loader = go.AddComponent<TournamentItemLoader>();
		loader.MyButton = Btn("TournamentBtn", go.transform);
		loader.NameText = Label("TournamentName", go.transform);
		loader.StateText = Label("TournamentState", go.transform);
		loader.SelectedText = Label("TournamentSelected", go.transform);
		return go;
	}

	static GameObject SelectionGroup() {
		GameObject go = Prefab("SelectionGroup");
		SelectionGroupLoader loader = go.AddComponent<SelectionGroupLoader>();
		loader.GroupTitle = Label("GroupTitle", go.transform);
		loader.Content = Node("Content", go.transform).transform;
		return go;
	}

	static GameObject SelectionGroupItem() {
		GameObject go = Prefab("SelectionGroupItem");
		SelectionGroupItemLoader loader = go.AddComponent<SelectionGroupItemLoader>();
		loader.MyButton = Btn("TeamBtn", go.transform);
		loader.NameText = Label("TeamName", go.transform);
		loader.SelectedText = Label("TeamSelected", go.transform);
		return go;
	}

	static GameObject Schedule() {
		GameObject go = Prefab("Schedule");
		ScheduleLoader loader = go.AddComponent<ScheduleLoader>();
		loader.Top = Node("Top", go.transform).transform;
		loader.Title = Label("Title", loader.Top);
		loader.SubTitleBg = Node("SubTitleBg", loader.Top).AddComponent<Image>();
		loader.SubTitle = Label("SubTitle", loader.Top);
		loader.Content = Node("Content", go.transform).transform;
		return go;
	}

	static GameObject GroupStage() {
		GameObject go = Prefab("GroupStage");
		StageGroupLoader loader = go.AddComponent<StageGroupLoader>();
		loader.Top = Node("Top", go.transform).transform;
		loader.TopBg = Node("TopBg", loader.Top).AddComponent<Image>();
		loader.GroupTitle = Label("GroupTitle", loader.Top, "Table");
		loader.StatsTitles = Node("StatsTitles", go.transform).transform;
		Label("StatsTitle", loader.StatsTitles, "Team | Pts | W | L");
		loader.Mid = Node("Mid", go.transform).transform;
		return go;
	}

	static GameObject StageGroupItem() {
		GameObject go = Prefab("StageGroupItem");
		StageGroupItemLoader loader = go.AddComponent<StageGroupItemLoader>();
		// The Image and Button sit on the item's root, so the whole row acts as the button.
		go.AddComponent<Image>();
		loader.MyButton = go.AddComponent<Button>();
		loader.NameText = Label("Name", go.transform);
		loader.PointsText = Label("Points", go.transform);
		loader.WinsText = Label("Wins", go.transform);
		loader.LossesText = Label("Losses", go.transform);
		return go;
	}

	/// <summary>
	/// Builds Slot1 to SlotN under a MatchSlots holder before adding the loader, so the holder
	/// already has all its slots when setSlots hands it over. The R16 bracket gets eight.
	/// </summary>
	static GameObject Knockout<T>(string name, int slots, Action<T, Transform> setSlots) where T : StageLoader {
		GameObject go = Prefab(name);
		Transform holder = Node("MatchSlots", go.transform).transform;
		for (int i = 1; i <= slots; i++)
			Node("Slot" + i, holder);
		setSlots(go.AddComponent<T>(), holder);
		return go;
	}

	static GameObject KnockoutMatchInfo() {
		GameObject go = Prefab("KnockoutMatchInfo");
		KnockoutMatchInfoLoader loader = go.AddComponent<KnockoutMatchInfoLoader>();
		loader.TeamAName = Label("TeamAName", go.transform);
		loader.ScoreA = Label("ScoreA", go.transform);
		loader.ScoreB = Label("ScoreB", go.transform);
		loader.TeamBName = Label("TeamBName", go.transform);
		return go;
	}

	static GameObject PopupMessage() {
		GameObject go = Prefab("PopupMessage");
		go.AddComponent<PopupMessageLoader>().Message = Label("Message", go.transform);
		return go;
	}

	static GameObject PopupConfirm() {
		GameObject go = Prefab("PopupConfirm");
		PopupConfirmLoader loader = go.AddComponent<PopupConfirmLoader>();
		loader.Message = Label("Message", go.transform);
		loader.YesBtn = Btn("YesBtn", go.transform);
		// The Yes and No labels are children of their buttons and are not stored on the loader.
		Label("YesBtnText", loader.YesBtn.transform, "Yes");
		loader.NoBtn = Btn("NoBtn", go.transform);
		Label("NoBtnText", loader.NoBtn.transform, "No");
		return go;
	}

	static GameObject PopupSettings() {
		GameObject go = Prefab("PopupSettings");
		PopupSettingsLoader loader = go.AddComponent<PopupSettingsLoader>();
		loader.ResumeBtn = Btn("ResumeBtn", go.transform);
		loader.ResumeBtnText = Label("ResumeBtnText", loader.ResumeBtn.transform, "Resume");
		loader.MusicBtn = Btn("MusicBtn", go.transform);
		loader.MusicBtnText = Label("MusicBtnText", loader.MusicBtn.transform);
		loader.SoundBtn = Btn("SoundBtn", go.transform);
		loader.SoundBtnText = Label("SoundBtnText", loader.SoundBtn.transform);
		loader.GuideBtn = Btn("GuideBtn", go.transform);
		loader.GuideBtnText = Label("GuideBtnText", loader.GuideBtn.transform, "Guide");
		loader.QuitBtn = Btn("QuitBtn", go.transform);
		loader.QuitBtnText = Label("QuitBtnText", loader.QuitBtn.transform, "Quit");
		loader.CloseButton = Btn("CloseBtn", go.transform);
		return go;
	}

	static GameObject PopupGuide() {
		GameObject go = Prefab("PopupGuide");
		// Only the close button is handed to the loader; the guide text is fixed here.
		Label("GuideText", go.transform, "Shoot: drag from the ball up to where it should go in the goal. Keep: tap the goal where the keeper should dive, or tap the hint.");
		go.AddComponent<PopupGuideLoader>().CloseButton = Btn("CloseBtn", go.transform);
		return go;
	}
	#endregion
}
