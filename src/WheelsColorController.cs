/*
 * Paints the wheels shown by CarSceneController and stores the choice per car in PlayerData.
 * SetCarColor and GetCarColorStored both loop over every object in
 * CarSceneController.Instance.WheelsTunning and set three material colors from ColorManager: main
 * and reflection colors picked by the color index, and a shared wheel specular color. SetCarColor
 * also saves the index; GetCarColorStored only reapplies the saved one. ChangeColor reads the
 * selected car's index and moves to the next, wrapping to 0.
 */
using UnityEngine;

public class WheelsColorController : MonoBehaviour {

	//Controla los materiales de pintura de las ruedas
	//La pintura de las ruedas se cambia a nivel de material con los parámetros que se fijaron en blender
	/*SINGLETON IMPLEMANTION*/
	private static WheelsColorController _instance = null;
	
	public static WheelsColorController Instance{
		get{
			if(_instance ==null){
				Debug.LogError("ERROR: No se puede llamar a la instancia de WheelsColorController hasta que no se haya hecho el Awake del gameobject que contiene el script de WheelsColorController. Una causa probable es que se esté llamando a WheelsColorController desde un método Awake.");
			}
			return _instance;
		}
	}
	
	void Awake(){
		_instance = this;
	}
	
	public void SetCarColor(int carId, ColorManager.CarColors carColor){

		for(int i = 0; i < CarSceneController.Instance.WheelsTunning.Length; i++){
            // Reading renderer.material gives each renderer its own material copy, so only these
            // wheels change.
            CarSceneController.Instance.WheelsTunning[i].renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
            CarSceneController.Instance.WheelsTunning[i].renderer.material.SetColor("_SpecColor", ColorManager.Instance.WheelSpecularColor);
            CarSceneController.Instance.WheelsTunning[i].renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
		
		}
		PlayerData.Instance.setCarTireColorId(carId,(int)carColor);
		
	}
	
	public void GetCarColorStored(int carId){

        // The stored id is cast to a color and used as an index into MainColor and
        // ReflectionColor, so it must lie within both arrays.
        ColorManager.CarColors carColor = (ColorManager.CarColors)PlayerData.Instance.getCarTireColorId(carId);
		for(int i = 0; i < CarSceneController.Instance.WheelsTunning.Length; i++){
            CarSceneController.Instance.WheelsTunning[i].renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
            CarSceneController.Instance.WheelsTunning[i].renderer.material.SetColor("_SpecColor", ColorManager.Instance.WheelSpecularColor);
            CarSceneController.Instance.WheelsTunning[i].renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
		}
	}

    public ColorManager.CarColors getDefaultWheelColor(int carId){
        return (ColorManager.CarColors)PlayerData.Instance.getCarTireColorId(carId);
	}

	public void ChangeColor(){
        int actualColorId = (int)getDefaultWheelColor(CarSceneController.Instance.SelectedCarIdx);
        // Wraps at ColorManager.MAX_BODY_COLORS, e.g. with 8 colors id 7 goes to 0 and id 3 goes
        // to 4.
        if (actualColorId + 1 > (ColorManager.MAX_BODY_COLORS - 1))
            actualColorId = 0;
        else
            actualColorId++;

        SetCarColor(CarSceneController.Instance.SelectedCarIdx,(ColorManager.CarColors)actualColorId);
	}
}
