/*
 * Paints the body held by ParallelRaceController and remembers the choice per car in PlayerData.
 * The singleton Instance is assigned in Awake, so callers must run after it. ChangeColor reads the
 * current color for GameController.selectedCarIdx, advances it with wraparound and hands it to
 * SetCarColor. SetCarColor writes the main and reflection colors to the material and saves under
 * PlayerData.Instance.carSelected. GetCarColorStored reapplies a saved color.
 */
using UnityEngine;


public class 
BodyCarColorControllerInParallel : MonoBehaviour {
    private static BodyCarColorControllerInParallel _instance = null;

    public static BodyCarColorControllerInParallel Instance
    {
        get
        {
            // Only logs; the getter still returns null.
            if (_instance == null)
                Debug.LogError("ERROR: No se puede llamar a la instancia de BodyCarColorControllerInParallel hasta que no se haya hecho el Awake del gameobject que contiene el script de BodyCarColorControllerInParallel. Una causa probable es que se esté llamando a BodyCarColorControllerInParallel desde un método Awake.");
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
        // Returns before saving when the renderer is null.
        if (ParallelRaceController.Instance.BodyCarTunning.renderer == null)
        {
            Debug.Log("El renderer es null");
            return;
        }
        Debug.Log("Nombre GameObject Body: " + ParallelRaceController.Instance.BodyCarTunning.renderer.material.name);
        ParallelRaceController.Instance.BodyCarTunning.renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
        ParallelRaceController.Instance.BodyCarTunning.renderer.material.SetColor("_SpecColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
        ParallelRaceController.Instance.BodyCarTunning.renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
        PlayerData.Instance.setCarColorId(carId, (int)carColor);
    }

    public void GetCarColorStored(int carId)
    {
        ColorManager.CarColors carColor = (ColorManager.CarColors)PlayerData.Instance.getCarColorId(carId);
        // Applies the same body color once per WheelsTunning entry; with zero wheels, nothing is
        // painted.
        for (int i = 0; i < ParallelRaceController.Instance.WheelsTunning .Length; i++)
        {
            {
                ParallelRaceController.Instance.BodyCarTunning.renderer.material.SetColor("_Color", ColorManager.Instance.MainColor[(int)carColor]);
                ParallelRaceController.Instance.BodyCarTunning.renderer.material.SetColor("_SpecColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
                ParallelRaceController.Instance.BodyCarTunning.renderer.material.SetColor("_ReflectColor", ColorManager.Instance.ReflectionColor[(int)carColor]);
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
        // The next color index wraps to 0 after MAX_BODY_COLORS - 1.
        if ((current + 1) > ColorManager.MAX_BODY_COLORS - 1)
            current = 0;
        else
            current++;
        Debug.Log("Ajustando color a: " + (ColorManager.CarColors)current);
        // The new color is saved under PlayerData's selected car, while the current one was read
        // from GameController.selectedCarIdx.
        SetCarColor(PlayerData.Instance.carSelected, (ColorManager.CarColors)current);
    }
}
