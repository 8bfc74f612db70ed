using UnityEngine;

/// <summary>
/// Counts down whenever the race is stopped (startGame 0): when the scene starts and again after
/// a reset. At zero startGame becomes 1 and GameController starts the race.
/// </summary>
public class CountDownTimer : MonoBehaviour {

	public int startGame = 0;
	public float countDownSeconds = 3f;
	public float timeLeft;

	void Start(){
		timeLeft = countDownSeconds;
	}

	void Update(){
		if(startGame == 1){
			timeLeft = countDownSeconds;
			return;
		}
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0f){
			startGame = 1;
			GameController.Instance.CountDownEnded();
		}
	}
}
