// Stand-in for NGUI, the menu kit: the panel, label and slider that the game's scripts fill, and
// NGUITools.SetActive. It draws nothing. Written from the game's callers; not NGUI's code.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
