/*
 * Waits one second, then loads the named scene asynchronously while showing progress.
 */
using UnityEngine;
using System.Collections;

public class introScript : MonoBehaviour {

	public UIProgressBar progressBar;
	public UILabel perLabel;

	void Start () {
		progressBar.value = 0.0f;
		StartCoroutine(delay());
	}

	IEnumerator delay () {
		yield return new WaitForSeconds(1.0f);
		StartCoroutine(IE_NextLoadLevel("Game (2)"));
	}
	
	public IEnumerator IE_NextLoadLevel(string SceneName)
	{
		AsyncOperation async = Application.LoadLevelAsync(SceneName);
		
		while (!async.isDone)
		{
			// Both values add 0.1 to progress: at 0.5 the bar reads 0.6 and the label LOADING 60%.
			float p = ((async.progress * 100.0f) + 10.0f);
			
			progressBar.value = (async.progress + 0.1f);
			perLabel.text = "LOADING " + p.ToString("#0") + "%";
			yield return true;
		}
	}
}
