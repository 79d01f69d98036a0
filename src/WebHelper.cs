using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// TableManager.helper: sends one request to the web server in a coroutine of its owner and
/// hands the finished request to TableManager.result with its id. A POST sends the fields as a
/// form (i1, i2, ...).
/// </summary>
public class WebHelper {

	private MonoBehaviour owner;

	public WebHelper (MonoBehaviour owner) {
		this.owner = owner;
	}

	public void get (int id, string url) {
		owner.StartCoroutine(send(id, new WWW(url)));
	}

	public void post (int id, string url, Dictionary<string,string> fields) {
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string,string> field in fields) {
			form.AddField(field.Key, field.Value);
		}
		owner.StartCoroutine(send(id, new WWW(url, form)));
	}

	IEnumerator send (int id, WWW www) {
		yield return www;
		TableManager.GetInst().result(id, www);
	}
}
