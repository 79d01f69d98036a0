/*
 * Drives an account panel through three server round trips: account_info fetches the account
 * details, account_email_auth sends the email typed in the first input, and account_password_auth
 * sends the password typed in the second. Each request method posts the two decoded UiManager.info
 * values under i1 and i2, adds any input under i3, and then sets its TableManager.csw slot, so a
 * repeat call sends nothing while that flag stays set. The func_ methods read the first row of a
 * JSON reply and update labels, objects or colored messages. The email handler calls account_info
 * again when the reply starts with already.
 */
using UnityEngine;
using LitJson;
using System.Text.RegularExpressions;

public class account : MonoBehaviour
{
	public GameObject[] obj;
	public UILabel[] label;
	public UIInput[] input;
	
	/// <summary>
	/// Set in Awake, so GetInst returns null until this component has woken, and returns the last
	/// one woken if there are several.
	/// </summary>
	static account inst = null;
	
	void Awake()
	{
		inst = this;
	}
	
	public static account GetInst()
	{
		return inst;
	}
	
	/// <summary>
	/// Empties and hides every label and clears both inputs, so stale details are gone before the
	/// new reply fills them.
	/// </summary>
	void init()
	{
		for(int i = 0; i < label.GetLength(0); i++){
			label[i].text = string.Empty;
			label[i].gameObject.active = false;
		}
		input[0].value = string.Empty;
		input[1].value = string.Empty;
	}
	
	public void account_info()
	{
		// Request 86 indexes both csw and uList; the flag is set right after posting, so this
		// guard drops calls until something else clears it.
		if(TableManager.GetInst().csw[86])return;
		
		// The panel stays hidden until func_account_info receives a first row with at least two
		// values; a shorter reply leaves it hidden.
		obj[0].active = false;
		init();
		
		System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
		dic.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		dic.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		
		TableManager.GetInst().helper.post(86, TableManager.GetInst().uList[86], dic);
		TableManager.GetInst().csw[86] = true;
	}
	
	public void func_account_info(JsonData json)
	{
		if(json.Count > 0){
			JsonData tempData1 = json[0];
			// Both values of the first row are needed: index 0 fills the first label and index 1
			// decides which group of objects is shown.
			if(tempData1.Count > 1){
				label[0].text = DataConverter.GetInst().d_string(tempData1[0].ToString());
				label[0].gameObject.active = true;
				
				label[1].text = DataConverter.GetInst().d_string(UiManager.GetInst().info[0]);
				label[1].gameObject.active = true;
				
				// A non-empty second value shows it in the third label along with obj[3] and hides
				// obj[2] and obj[4]; an empty value reverses all of these, so only one of the two
				// groups is visible.
				if(tempData1[1].ToString().Length > 0){
					label[2].text = DataConverter.GetInst().d_string(tempData1[1].ToString());
					obj[2].active = false;
					label[2].gameObject.active = true;
					obj[3].active = true;
					obj[4].active = false;
				}else{
					label[2].text = string.Empty;
					obj[2].active = true;
					label[2].gameObject.active = false;
					obj[3].active = false;
					obj[4].active = true;
				}
				
				obj[0].active = true;
			}
		}
	}
	
	public void account_email_auth()
	{
		if(TableManager.GetInst().csw[87])return;
		
		System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
		dic.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		dic.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		dic.Add("i3", input[0].value);
		
		TableManager.GetInst().helper.post(87, TableManager.GetInst().uList[87], dic);
		TableManager.GetInst().csw[87] = true;
	}
	
	
	public void func_account_email_auth(JsonData json)
	{
		if(json.Count > 0){
			JsonData tempData1 = json[0];
			
			if(tempData1.Count > 0){
				// The first value is split on a slash, so a reply of time/30 gives loginStr[1] =
				// 30, the seconds put into the red message; only the time branch reads the part
				// after the slash.
				string[] loginStr = Regex.Split(tempData1[0].ToString(),"/");
		
				if(loginStr[0].Equals("time")){
					msg_mg.GetInst().room_base(loginStr[1] + "초 후 인증 주소 발송이 가능합니다.",Color.red);
				}else if(loginStr[0].Equals("ok")){
					msg_mg.GetInst().room_base("입력하신 이메일로 인증 주소를 보냈습니다. [스팸함도 확인해 주세요]", Color.yellow);
				}else if(loginStr[0].Equals("fail")){
					msg_mg.GetInst().room_base("인증 실패",Color.red);
				}else if(loginStr[0].Equals("email")){
					msg_mg.GetInst().room_base("이메일을 입력해 주세요.", Color.red);
				}else if(loginStr[0].Equals("already")){
					msg_mg.GetInst().room_base("이메일 등록 완료!", Color.yellow);
					// Refreshes the panel so the registered email appears, unless request 86 is
					// still flagged, in which case nothing is sent.
					account_info();
				}else{
					// Any prefix not listed above ends here, including an empty first value.
					msg_mg.GetInst().room_base("Error.87",Color.red);
				}
			}
		}
	}
	
	public void account_password_auth()
	{
		if(TableManager.GetInst().csw[88])return;
		
		System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
		dic.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		dic.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		dic.Add("i3", input[1].value);
		
		TableManager.GetInst().helper.post(88, TableManager.GetInst().uList[88], dic);
		TableManager.GetInst().csw[88] = true;
	}
	
	public void func_account_password_auth(JsonData json)
	{
		if(json.Count > 0){
			JsonData tempData1 = json[0];
		
			if(tempData1.Count > 0){
				// Same kind/value split as the email reply; again only the time branch uses the
				// part after the slash.
				string[] loginStr = Regex.Split(tempData1[0].ToString(),"/");
		
				if(loginStr[0].Equals("ok")){
					msg_mg.GetInst().room_base("등록된 이메일로 비밀번호 변경 요청을 발송하였습니다.", Color.yellow);
				}else if(loginStr[0].Equals("password")){
					msg_mg.GetInst().room_base("변경하실 비밀번호를 입력해 주세요.",Color.red);
				}else if(loginStr[0].Equals("time")){
					msg_mg.GetInst().room_base(loginStr[1] + "초 후 비밀번호 변경 요청이 가능합니다.",Color.red);
				}else if(loginStr[0].Equals("fail")){
					msg_mg.GetInst().room_base("비밀번호 변경 요청 실패.",Color.red);
				}else if(loginStr[0].Equals("email")){
					msg_mg.GetInst().room_base("이메일을 먼저 등록해야 합니다.",Color.red);
				}else{
					msg_mg.GetInst().room_base("Error.88",Color.red);
				}
			}
		}
	}
	
	void exitGame()
	{
		UnityEngine.Application.Quit();
	}
	
}
