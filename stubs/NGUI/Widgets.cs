// Stand-in for the NGUI widgets the scripts use: they hold what they would draw.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}
