using UnityEngine;

/// <summary>
/// The reset button: resetStatus stays true until the countdown starts the race again.
/// </summary>
public class ResetManager : MonoBehaviour {

	public bool resetStatus = false;

	void OnClick(){
		resetStatus = true;
	}
}
