// Stand-in for Daikon Forge, the UI library, which cannot be had here: the controls and tweens
// that the HUD sets. It draws nothing; a tween's Play jumps to its end at once.
using UnityEngine;

public class dfControl : MonoBehaviour
{
	public bool IsVisible = true;
	public Vector2 Size;
	public float Opacity = 1;
}

public class dfSprite : dfControl
{
}

public class dfLabel : dfControl
{
	public string Text = string.Empty;
}

public class dfButton : dfControl
{
}

public class dfProgressBar : dfControl
{
	public float Value;
}

public class dfTweenVector2 : MonoBehaviour
{
	public Vector2 StartValue;
	public Vector2 EndValue;
	public float Length;

	public void Play()
	{
		GetComponent<dfControl>().Size = EndValue;
	}
}

public class dfTweenFloat : MonoBehaviour
{
	public float Length;

	public void Play()
	{
		GetComponent<dfControl>().Opacity = 0;
	}
}
