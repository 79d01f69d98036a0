// Stand-in for NGUI: UIGrid (lays its active children out in rows, ordered by name), UICamera.hoveredObject (set by the
// host), and the components the scene only wires in the inspector (UIButton, UIEventTrigger, UICenterOnClick).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Children per row; 0 = one row.</summary>
	public int maxPerLine = 0;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(cellWidth * x, cellHeight * -y, 0f);
		}
	}
}

public class UICamera : MonoBehaviour
{
	/// <summary>The object under the mouse or touch; the host sets it.</summary>
	public static GameObject hoveredObject;
}

public class UIButton : MonoBehaviour
{
}

public class UIEventTrigger : MonoBehaviour
{
}

public class UICenterOnClick : MonoBehaviour
{
}
