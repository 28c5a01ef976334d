// Stand-in for the tk2d plug-in: components that hold what they show.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dUIItem : MonoBehaviour
{
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn;
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}
