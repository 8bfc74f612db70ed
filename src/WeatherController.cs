/*
 * Switches weather effects: three snow particle systems play or stop on a flag, and rain is turned
 * on or off by activating its object. ResetWeather turns all four off. Other scripts reach it
 * through Instance, which Awake sets.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour {
	
	public ParticleSystem snowStarter;
	public ParticleSystem snowSmallStarter;
	public ParticleSystem snowStormGround;
	public GameObject rain;
	//Controla el estado de los diferentes tipos de clima que tenemos en juego
	
	
	/*SINGLETON IMPLEMANTION*/
	private static WeatherController _instance = null;
	
		void Awake(){
			_instance = this;
		}
		/// <summary>
		/// Logs an error and returns null if asked for before Awake has run.
		/// </summary>
		public static WeatherController Instance{
			get{
				if(_instance ==null){
					Debug.LogError("ERROR: No se puede llamar a la instancia de WeatherController hasta que no se haya hecho el Awake del gameobject que contiene el script de WeatherController. Una causa probable es que se esté llamando a WeatherController desde un método Awake.");
				}
				return _instance;
			}
		}
	
	public void SnowEnable(bool active){
		if(active)
			snowStarter.Play();
		else
			snowStarter.Stop();
	}
	
	public void SnowSmallEnable(bool active){
		if(active)
			snowSmallStarter.Play();
		else
			snowSmallStarter.Stop();
	}
	
	public void SnowStormEnable(bool active){
		if(active)
			snowStormGround.Play();
		else
			snowStormGround.Stop();
	}
	
	public void RainStorm(bool active){
		rain.SetActive(active);
	}
	
	/// <summary>
	/// Turns off all four effects regardless of which are running.
	/// </summary>
	public void ResetWeather(){
		SnowEnable(false);
		SnowSmallEnable(false);
		RainStorm(false);
		SnowStormEnable(false);
	}
}
