/*
 * Asks MessagePopupController to show its queued popup when this object starts.
 */
using UnityEngine;

public class ShowQueuedPopup : MonoBehaviour {

	void Start () {
		MessagePopupController.Instance.showQueuedPopup();
	}
}
