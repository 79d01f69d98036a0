/*
 * Drives a daily attendance stamp. Start dims sprite[0] to 0.3 and hides sprite[1]. attend_check
 * posts request 24, and func_ac_result handles its reply. Btn_attend posts request 25 only while
 * the stamp is fully lit, and func_a_result handles that reply. The sprite's alpha doubles as the
 * "can attend" state shared between the reply handlers and the button.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class attend : MonoBehaviour {
    
    public GameObject[] obj;
    
    public UISprite[] sprite;
    
    /// <summary>
    /// Set in Awake, so GetInst returns null until an instance has awoken, and the latest awakened
    /// instance after that.
    /// </summary>
    private static attend inst = null;
    public static attend GetInst() {
        return inst;
    }
    
	void Awake() {
	    inst = this;
	}
	void Start() {
	    obj[0].active = false;
	    sprite[0].alpha = 0.3f;
	    sprite[1].gameObject.active = false;
	}
	
	public void attend_check() {
        int index = 24;
	    // Index 24 picks both the csw slot and the uList entry; while csw[24] stays true, repeated
	    // calls send nothing.
	    if(TableManager.GetInst().csw[index]) {return;}
		
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		post.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], post);
		TableManager.GetInst().csw[index] = true;
	}
	
	public void func_ac_result(JsonData json) {
	    JsonData js = json[0];
	    // json[0][0] carries the status: "ok" lights the stamp (alpha 1, sprite[1] shown), "al"
	    // dims it back to 0.3.
	    if(js[0].ToString().Equals("ok")) {
	        sprite[0].alpha = 1;
	        sprite[1].gameObject.active = true;
	    } else if(js[0].ToString().Equals("al")) {
	        sprite[0].alpha = 0.3f;
	        sprite[1].gameObject.active = false;
	    } else {
	        msg_mg.GetInst().room_base("Error 24", Color.red);
	    }
	}
	
	public void Btn_attend() {
            
	    // Any alpha below 1, such as the 0.3 set in Start or by an "al" reply, means attendance is
	    // already taken.
	    if(sprite[0].alpha < 1) {
	        msg_mg.GetInst().room_base("이미 출석체크 하였습니다.", Color.red);
            return;
	    }
	    
        int index = 25;
	    if(TableManager.GetInst().csw[index]) {return;}
		
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		post.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], post);
		TableManager.GetInst().csw[index] = true;
			
	}
	
	public void func_a_result(JsonData json) {
	    JsonData js = json[0];
	    if(js[0].ToString().Equals("ok")) {
	        // Invoke calls by method name, so renaming open silently stops the popup from
	        // appearing after the 2-second delay.
	        Invoke("open",2.0f);
	        sprite[0].alpha = 0.3f;
	        sprite[1].gameObject.active = false;
	        UiManager.GetInst().syncInfo(0,1,0,0,0);
			Application.OpenURL("http://community.example/attendance");
	    } else if(js[0].ToString().Equals("al")) {
	        obj[0].active = false;
	        sprite[0].alpha = 0.3f;
	        sprite[1].gameObject.active = false;
	        msg_mg.GetInst().room_base("이미 출석체크 하였습니다.", Color.red);
	    } else {
	        msg_mg.GetInst().room_base("Error 25", Color.red);
	    }
	}
	
	public void open() {
	    obj[0].active = true;
	}
	
	public void close() {
	    obj[0].active = false;
	}
}
