/*
 * Paints the body of the car shown by CarSceneController and remembers each car's color in
 * PlayerData. Instance is a singleton assigned in Awake, so callers must run after that Awake.
 * ChangeColor reads the stored color of the selected car, advances it with wraparound and passes
 * it to SetCarColor. SetCarColor writes the main color to _Color and the reflection color to
 * _SpecColor and _ReflectColor, then saves the choice. GetCarColorStored reapplies the saved color
 * without saving.
 */
using UnityEngine;


public class BodyCarColorController : MonoBehaviour {
    private static BodyCarColorController _instance = null;

    public static BodyCarColorController Instance
    {
        get
        {
            // Only logs; the getter still returns null.
            if (_instance == null)
                Debug.LogError("ERROR: No se puede llamar a la instancia de BodyCarColorController hasta que no se haya hecho el Awake del gameobject que contiene el script de BodyCarColorController. Una causa probable es que se esté llamando a BodyCarColorController desde un método Awake.");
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
        if (CarSceneController.Instance.BodyCarTunning.renderer == null)
        {
            Debug.Log("El renderer es null");
            return;
        }
        Debug.Log("Nombre GameObject Body: " + CarSceneController.Instance.BodyCarTunning.renderer.material.name);
        CarSceneController.Instance.BodyCarTunning.renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
        CarSceneController.Instance.BodyCarTunning.renderer.material.SetColor("_SpecColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
        CarSceneController.Instance.BodyCarTunning.renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
        PlayerData.Instance.setCarColorId(carId, (int)carColor);
    }

    public void GetCarColorStored(int carId)
    {
        ColorManager.CarColors carColor = (ColorManager.CarColors)PlayerData.Instance.getCarColorId(carId);
        // Runs once per WheelsTunning entry, applying the same body color each time; with no
        // wheels, nothing is painted.
        for (int i = 0; i < CarSceneController.Instance.WheelsTunning .Length; i++)
        {
            {
                CarSceneController.Instance.BodyCarTunning.renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
                CarSceneController.Instance.BodyCarTunning.renderer.material.SetColor("_SpecColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
                CarSceneController.Instance.BodyCarTunning.renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
            }
        }
    }

    public ColorManager.CarColors getDefaultBodyColor(int carId)
    {        
	        return (ColorManager.CarColors)PlayerData.Instance.getCarColorId(carId);
    }

    public void ChangeColor()
    {
        int current = (int)getDefaultBodyColor(CarSceneController.Instance.SelectedCarIdx);
        // Wraps around: if MAX_BODY_COLORS is 8 and the current color is 7, the next is 0.
        if ((current + 1) > ColorManager.MAX_BODY_COLORS - 1)
            current = 0;
        else
            current++;
        Debug.Log("Ajustando color a: " + (ColorManager.CarColors)current);
        SetCarColor(CarSceneController.Instance.SelectedCarIdx, (ColorManager.CarColors)current);
    }
}
