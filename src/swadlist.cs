using UnityEngine;

/// <summary>
/// One row of the external link list (swad): two captions and the link it opens when pressed.
/// </summary>
public class swadlist : MonoBehaviour {
	public UILabel[] label;
	public string url = string.Empty;

	public void OnClick(){
		if(url.Length == 0){
			return;
		}
		Application.OpenURL(url);
	}
}
