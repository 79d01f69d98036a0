using UnityEngine;
using System.Globalization;

/// <summary>
/// Value encoding of every value kept in memory and sent on the wire, plus the level of an
/// in-match XP value and the separators of the status strings that travel over RPC.
/// The encoding is the plainest deterministic round trip: e gives the value's invariant-culture
/// text (strings unchanged, so "" stays ""), d_string gives it back, and d_int/d_float/d_double
/// parse it (an empty value reads as 0). The server stand-in stores and sends the same form.
/// </summary>
public class DataConverter : MonoBehaviour {

	// unit[0] separates the fields of one status or chat string, unit[1] the groups of fields
	// (PlayerController statusSync/Sendi1, MobController, GameManager chat). They are split with
	// Regex.Split, so both are characters without a meaning in a pattern: the ASCII unit and
	// record separators, which never occur in typed text or in a number.
	public string[] unit = new string[] { "\u001f", "\u001e" };

	// The in-game menu panel (menu.close/leave/channelChange hide it).
	public GameObject menuObj;

	// Cameras of the scene; GameManager.gameSound plays its clips at cmr[0]'s parent.
	public Camera[] cmr;

	private static DataConverter inst = null;

	public static DataConverter GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;
	}

	public string e (object value) {
		return System.Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public string d_string (string value) {
		return value;
	}

	public int d_int (string value) {
		// Truncates a fractional text, e.g. "2.5" reads as 2.
		return (int)d_double(value);
	}

	public float d_float (string value) {
		if (string.IsNullOrEmpty(value)) {
			return 0f;
		}
		return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	public double d_double (string value) {
		if (string.IsNullOrEmpty(value)) {
			return 0.0;
		}
		return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// In-match level of an encoded XP value, as text. liList[L-1].nx is the XP at which level L
	/// starts, so the level is the number of rows reached. It stops one row before the end of the
	/// table, because PlayerController.SendxpFunc reads liList[level].nx for the XP bar.
	/// </summary>
	public string lvFunc (string value) {
		float xp = d_float(value);
		int lv = 1;
		while (lv < TableManager.GetInst().liList.Count - 1 && xp >= d_float(TableManager.GetInst().liList[lv].nx)) {
			lv++;
		}
		return lv.ToString();
	}
}
