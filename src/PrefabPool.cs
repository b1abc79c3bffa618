/*
 * Holds the prefab references that Scene.Prefabs fills in. PopupUtils, SelectionGroupLoader and
 * other scripts read them through Instance and instantiate them; the pool itself creates nothing.
 */
using UnityEngine;

/// <summary>
/// Holds every prefab the scripts instantiate.
/// </summary>
public class PrefabPool : MonoBehaviour {
	#region Screens
	public GameObject TournamentManager;
	public GameObject TournamentPnl;
	public GameObject TournamentItem;
	public GameObject TeamsPnl;
	public GameObject SelectionGroup;
	public GameObject SelectionGroupItem;
	public GameObject SchedulePrefab;
	public GameObject GroupStage;
	public GameObject StageGroupItem;
	public GameObject KnockoutR16Prefab;
	public GameObject KnockoutQuarterFinalsPrefab;
	public GameObject KnockoutSemiFinalsPrefab;
	public GameObject KnockoutFinalPrefab;
	public GameObject KnockoutMatchInfoPrefab;
	public GameObject TestPanel;
	#endregion

	#region Match
	public GameObject BallPrefab;
	public GameObject KeeperPrefab;
	public GameObject Hint;
	public GameObject EffectIncreaseScore;
	public GameObject EffectShootResult;
	#endregion

	#region Popups
	public GameObject PopupMessage;
	public GameObject PopupConfirm;
	public GameObject PopupSettings;
	public GameObject PopupGuide;
	#endregion

	#region Singleton
	private static PrefabPool _instance;
	/// <summary>
	/// The first call finds the pool with FindObjectOfType and caches it. If no pool exists yet, it
	/// returns null and searches again on the next call; Unity's == null also counts a destroyed
	/// pool as missing.
	/// </summary>
	public static PrefabPool Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(PrefabPool)) as PrefabPool;
			}
			return _instance;
		}
	}
	#endregion
}
