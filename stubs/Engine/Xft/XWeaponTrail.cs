// Stand-in for Xft (the XWeaponTrail sword-trail effect): holds the trail colour the game sets; draws nothing.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		public Color MyColor = Color.white;
	}
}
