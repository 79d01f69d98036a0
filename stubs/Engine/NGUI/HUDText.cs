// Stand-in for NGUI's HUDText add-on: keeps the floating texts added to it (text, colour) until they have stayed
// `stayDuration` seconds plus a one-second fade; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float until;
	}

	public List<Entry> list = new List<Entry>();

	public void Add(object value, Color color, float stayDuration)
	{
		list.Add(new Entry { text = value == null ? "" : value.ToString(), color = color, until = Time.time + stayDuration + 1f });
	}

	void Update()
	{
		list.RemoveAll(e => Time.time >= e.until);
	}
}
