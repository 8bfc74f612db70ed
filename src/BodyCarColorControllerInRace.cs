/*
 * Paints the body held by GameController during a race and stores each car's color in PlayerData.
 * Instance is a singleton set in Awake, so callers must wait for it. ChangeColor cycles the color
 * of GameController.selectedCarIdx with wraparound and hands it to SetCarColor. SetCarColor sets
 * _Color from the main palette and _SpecColor and _ReflectColor from the reflection palette, then
 * saves. GetCarColorStored repaints from the saved value.
 */
using UnityEngine;


public class BodyCarColorControllerInRace : MonoBehaviour {
    private static BodyCarColorControllerInRace _instance = null;

    public static BodyCarColorControllerInRace Instance
    {
        get
        {
            // Only logs; the getter still returns null.
            if (_instance == null)
                Debug.LogError("ERROR: No se puede llamar a la instancia de BodyCarColorControllerInRace hasta que no se haya hecho el Awake del gameobject que contiene el script de BodyCarColorControllerInRace. Una causa probable es que se esté llamando a BodyCarColorControllerInRace desde un método Awake.");
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }


    public void SetCarColor(int carId, ColorManager.CarColors carColor)
    {
        Debug.Log ("Array de Colores: " + ColorManager.Instance.MainColor.Length);
        // Returns before saving when there is no renderer.
        if (GameController.Instance.BodyCarTunning.renderer == null)
        {
            Debug.Log("El renderer es null");
            return;
        }
        Debug.Log("Nombre GameObject Body: " + GameController.Instance.BodyCarTunning.renderer.material.name);
        GameController.Instance.BodyCarTunning.renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
		GameController.Instance.BodyCarTunning.renderer.material.SetColor("_SpecColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
		GameController.Instance.BodyCarTunning.renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
		PlayerData.Instance.setCarColorId(carId, (int)carColor);
    }

    public void GetCarColorStored(int carId)
    {
        ColorManager.CarColors carColor = (ColorManager.CarColors)PlayerData.Instance.getCarColorId(carId);
        // Repeats the same painting once per WheelsTunning entry; an empty wheel array paints
        // nothing.
        for (int i = 0; i < GameController.Instance.WheelsTunning .Length; i++)
        {
            {
            GameController.Instance.BodyCarTunning.renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
            GameController.Instance.BodyCarTunning.renderer.material.SetColor("_SpecColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
            GameController.Instance.BodyCarTunning.renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
            }
        }
    }

    public ColorManager.CarColors getDefaultBodyColor(int carId)
    {        
	        return (ColorManager.CarColors)PlayerData.Instance.getCarColorId(carId);
    }

    public void ChangeColor()
    {
        int current = (int)getDefaultBodyColor(GameController.selectedCarIdx);
        // Example: with MAX_BODY_COLORS 6 and a current color of 5, the next is 0.
        if ((current + 1) > ColorManager.MAX_BODY_COLORS - 1)
            current = 0;
        else
            current++;
        Debug.Log("Ajustando color a: " + (ColorManager.CarColors)current);
        SetCarColor(GameController.selectedCarIdx, (ColorManager.CarColors)current);
    }
}
