/*
 * Paints the wheels of the car built by ParallelRaceController and stores the choice per car in
 * PlayerData. SetCarColor and GetCarColorStored both loop over
 * ParallelRaceController.Instance.WheelsTunning and set main, specular and reflection colors from
 * ColorManager; SetCarColor also saves the index. ParallelRaceController fills WheelsTunning and
 * then calls GetCarColorStored, so stored colors show as soon as the car is built. ChangeColor
 * steps to the next color, wrapping to 0.
 */
using UnityEngine;

public class WheelsColorControllerInParallel : MonoBehaviour {

	//Controla los materiales de pintura de las ruedas
	//La pintura de las ruedas se cambia a nivel de material con los parámetros que se fijaron en blender
	/*SINGLETON IMPLEMANTION*/
	private static WheelsColorControllerInParallel _instance = null;
	
	public static WheelsColorControllerInParallel Instance{
		get{
			if(_instance ==null){
				Debug.LogError("ERROR: No se puede llamar a la instancia de WheelsColorControllerInParallel hasta que no se haya hecho el Awake del gameobject que contiene el script de WheelsColorControllerInParallel. Una causa probable es que se esté llamando a WheelsColorControllerInParallel desde un método Awake.");
			}
			return _instance;
		}
	}
	
	void Awake(){
		_instance = this;
	}
	
	public void SetCarColor(int carId, ColorManager.CarColors carColor){

		for(int i = 0; i < ParallelRaceController.Instance.WheelsTunning.Length; i++){
			// Each renderer gets its own material copy when material is read, so only these wheels
			// change.
			ParallelRaceController.Instance.WheelsTunning[i].renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
			ParallelRaceController.Instance.WheelsTunning[i].renderer.material.SetColor("_SpecColor", ColorManager.Instance.WheelSpecularColor);
            ParallelRaceController.Instance.WheelsTunning[i].renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
		
		}
		PlayerData.Instance.setCarTireColorId(carId,(int)carColor);
		
	}
	
	public void GetCarColorStored(int carId){

        // The stored id indexes MainColor and ReflectionColor, so it must lie within both arrays.
        ColorManager.CarColors carColor = (ColorManager.CarColors)PlayerData.Instance.getCarTireColorId(carId);
		for(int i = 0; i < ParallelRaceController.Instance.WheelsTunning.Length; i++)
		{
			ParallelRaceController.Instance.WheelsTunning[i].renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
			ParallelRaceController.Instance.WheelsTunning[i].renderer.material.SetColor("_SpecColor", ColorManager.Instance.WheelSpecularColor);
			ParallelRaceController.Instance.WheelsTunning[i].renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);

		}
	}

    public ColorManager.CarColors getDefaultWheelColor(int carId){
        return (ColorManager.CarColors)PlayerData.Instance.getCarTireColorId(carId);
	}

	public void ChangeColor(){
        // The current color is read for GameController.selectedCarIdx, while the new one is saved
        // under PlayerData.Instance.carSelected.
        int actualColorId = (int)getDefaultWheelColor(GameController.selectedCarIdx);
        // Wraps at ColorManager.MAX_BODY_COLORS, e.g. with 8 colors id 7 goes to 0 and id 3 goes
        // to 4.
        if (actualColorId + 1 > (ColorManager.MAX_BODY_COLORS - 1))
            actualColorId = 0;
        else
            actualColorId++;

        SetCarColor(PlayerData.Instance.carSelected, (ColorManager.CarColors)actualColorId);
	}
}
