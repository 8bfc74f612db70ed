using UnityEngine;

/// <summary>
/// Camera that follows its target from behind and above, easing towards that spot.
/// </summary>
public class CamSmoothFollow : MonoBehaviour {

	public Transform target;
	public float distance = 6f;
	public float height = 2.5f;
	public float damping = 3f;

	void LateUpdate(){
		if(target == null)
			return;
		Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
