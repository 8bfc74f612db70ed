using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows message popups. A popup queued while no scene can show it waits until
/// showQueuedPopup is called.
/// </summary>
public class MessagePopupController : MonoBehaviour {

	public GameObject popup;
	public UILabel titleLabel;
	public UILabel messageLabel;

	// Static, so popups queued in one scene wait for the next.
	private static Queue<string[]> queuedPopups = new Queue<string[]>();

	private static MessagePopupController _instance = null;

	public static MessagePopupController Instance{
		get{
			if(_instance == null)
				Debug.LogError("ERROR: MessagePopupController is used before the Awake of its GameObject.");
			return _instance;
		}
	}

	void Awake(){
		_instance = this;
	}

	public static void queuePopup(string title, string message){
		queuedPopups.Enqueue(new string[] { title, message });
	}

	/// <summary>
	/// Shows the first waiting popup, if any, and takes it off the queue.
	/// </summary>
	public void showQueuedPopup(){
		if(queuedPopups.Count == 0)
			return;
		string[] next = queuedPopups.Dequeue();
		titleLabel.text = next[0];
		messageLabel.text = next[1];
		popup.SetActive(true);
	}
}
