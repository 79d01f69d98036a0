// Stand-in for NGUI: the widgets the game touches (UIRect, UIWidget, UILabel, UISprite, UIAtlas, UIPanel, UIInput,
// UIProgressBar, UISlider) keep their state and draw nothing. Every label text change is recorded in UILabel.Changes
// so the host can print what the screen shows.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}
}

public class UILabel : UIWidget
{
	/// <summary>Every text change (label, new text) since the last TakeChanges, in order.</summary>
	public static List<(UILabel label, string text)> Changes = new List<(UILabel, string)>();

	string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			value = value ?? "";
			if (value == mText) return;
			mText = value;
			Changes.Add((this, value));
		}
	}

	public static List<(UILabel label, string text)> TakeChanges()
	{
		List<(UILabel, string)> taken = Changes;
		Changes = new List<(UILabel, string)>();
		return taken;
	}

#pragma warning disable CA2255 // registers the stand-in's hooks with the engine host when the assembly loads
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void RegisterReset()
	{
		Engine.ResetHooks.Add(() => { Changes.Clear(); UICamera.hoveredObject = null; });
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
}

public class UIPanel : UIRect
{
	public Vector2 clipOffset;
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mValue = "";

	/// <summary>The typed text; shown on the input's label as NGUI does.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Math.Clamp(value, 0f, 1f); }
	}
}

public class UISlider : UIProgressBar
{
}
