using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug panel that CanvasManager slides in and out; it switches match simulation on and off.
/// </summary>
public class TestPanelLoader : MonoBehaviour {
	public Button SimulateBtn;
	public Text SimulateBtnText;

	void Awake() {
		SimulateBtn.onClick.AddListener(() => {
			Settings.Local.IsMatchSimulated.Value = !(bool) Settings.Local.IsMatchSimulated.Value;
			UpdateSimulateBtn();
		});
		UpdateSimulateBtn();
	}

	private void UpdateSimulateBtn() {
		if ((bool) Settings.Local.IsMatchSimulated.Value) {
			SimulateBtnText.text = "Simulate matches: ON";
		} else {
			SimulateBtnText.text = "Simulate matches: OFF";
		}
	}
}
