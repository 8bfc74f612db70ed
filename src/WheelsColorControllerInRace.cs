/*
 * Paints the wheels listed in GameController.Instance.WheelsTunning and stores the choice per car
 * in PlayerData. SetCarColor and GetCarColorStored each set main and reflection colors picked by
 * the color index, plus a shared wheel specular color, on every listed wheel; only SetCarColor
 * saves the index. ChangeColor reads the color stored for GameController.selectedCarIdx, moves to
 * the next and wraps to 0, then applies and saves it for the same car.
 */
using UnityEngine;

public class WheelsColorControllerInRace : MonoBehaviour {

	//Controla los materiales de pintura de las ruedas
	//La pintura de las ruedas se cambia a nivel de material con los parámetros que se fijaron en blender
	/*SINGLETON IMPLEMANTION*/
	private static WheelsColorControllerInRace _instance = null;
	
	public static WheelsColorControllerInRace Instance{
		get{
			if(_instance ==null){
				Debug.LogError("ERROR: No se puede llamar a la instancia de WheelsColorControllerInRace hasta que no se haya hecho el Awake del gameobject que contiene el script de WheelsColorControllerInRace. Una causa probable es que se esté llamando a WheelsColorControllerInRace desde un método Awake.");
			}
			return _instance;
		}
	}
	
	void Awake(){
		_instance = this;
	}
	
	public void SetCarColor(int carId, ColorManager.CarColors carColor){

		for(int i = 0; i < GameController.Instance.WheelsTunning.Length; i++){
			// Reading material gives each renderer its own copy, so other objects sharing the
			// material keep their color.
			GameController.Instance.WheelsTunning[i].renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
			GameController.Instance.WheelsTunning[i].renderer.material.SetColor("_SpecColor", ColorManager.Instance.WheelSpecularColor);
			GameController.Instance.WheelsTunning[i].renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
		
		}
		PlayerData.Instance.setCarTireColorId(carId,(int)carColor);
		
	}
	
	public void GetCarColorStored(int carId){

        // The stored id indexes MainColor and ReflectionColor, so it must lie within both arrays.
        ColorManager.CarColors carColor = (ColorManager.CarColors)PlayerData.Instance.getCarTireColorId(carId);
		for(int i = 0; i < GameController.Instance.WheelsTunning.Length; i++){
			GameController.Instance.WheelsTunning[i].renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
			GameController.Instance.WheelsTunning[i].renderer.material.SetColor("_SpecColor", ColorManager.Instance.WheelSpecularColor);
			GameController.Instance.WheelsTunning[i].renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);

		}
	}

    public ColorManager.CarColors getDefaultWheelColor(int carId){
        return (ColorManager.CarColors)PlayerData.Instance.getCarTireColorId(carId);
	}

	public void ChangeColor(){
        int actualColorId = (int)getDefaultWheelColor(GameController.selectedCarIdx);
        // Wraps at ColorManager.MAX_BODY_COLORS, e.g. with 8 colors id 7 goes to 0 and id 3 goes
        // to 4.
        if (actualColorId + 1 > (ColorManager.MAX_BODY_COLORS - 1))
            actualColorId = 0;
        else
            actualColorId++;

        SetCarColor(GameController.selectedCarIdx, (ColorManager.CarColors)actualColorId);
	}
}
