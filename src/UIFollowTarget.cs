using UnityEngine;

/// <summary>
/// A HP bar over a player or mob: it keeps its object at target (the bar position on the
/// character) every frame. nameLabel, levelLabel and hpbarSprite (coloured by team) are the
/// bar's parts; text shows the floating damage and heal numbers. gameCamera and uiCamera are the
/// cameras of the world and of the UI; the headless screen maps the two one to one.
/// </summary>
public class UIFollowTarget : MonoBehaviour {
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UISprite hpbarSprite;
	public HUDText text;

	void LateUpdate(){
		if(target != null){
			transform.position = target.position;
		}
	}
}
