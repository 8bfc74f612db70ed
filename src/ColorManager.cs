using UnityEngine;

/// <summary>
/// The paint colours offered for bodies and wheels: one main and one reflection colour each.
/// </summary>
public class ColorManager {

	public enum CarColors { White, Black, Red, Blue, Yellow, Green, Orange, Silver }

	// Must equal the number of CarColors.
	public const int MAX_BODY_COLORS = 8;

	public Color[] MainColor = {
		new Color(1f, 1f, 1f), new Color(0.05f, 0.05f, 0.05f), new Color(0.8f, 0.05f, 0.05f), new Color(0.05f, 0.2f, 0.8f),
		new Color(1f, 0.85f, 0.1f), new Color(0.1f, 0.6f, 0.2f), new Color(1f, 0.45f, 0f), new Color(0.75f, 0.75f, 0.78f)
	};

	public Color[] ReflectionColor = {
		new Color(0.9f, 0.9f, 0.9f), new Color(0.3f, 0.3f, 0.3f), new Color(1f, 0.4f, 0.4f), new Color(0.4f, 0.6f, 1f),
		new Color(1f, 1f, 0.6f), new Color(0.5f, 1f, 0.5f), new Color(1f, 0.7f, 0.4f), new Color(1f, 1f, 1f)
	};

	public Color WheelSpecularColor = new Color(0.6f, 0.6f, 0.6f);

	private static ColorManager _instance = null;

	public static ColorManager Instance{
		get{
			if(_instance == null)
				_instance = new ColorManager();
			return _instance;
		}
	}
}
