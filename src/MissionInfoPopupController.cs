using UnityEngine;

/// <summary>
/// The mission popup shown before a race; its start button raises OnStartRaceClicked.
/// </summary>
public class MissionInfoPopupController : MonoBehaviour {

	public delegate void StartRaceClicked();
	public static event StartRaceClicked OnStartRaceClicked;

	void OnClick(){
		if(OnStartRaceClicked != null)
			OnStartRaceClicked();
	}
}
