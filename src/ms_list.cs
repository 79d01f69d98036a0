/*
 * Holds one store grid entry, whose obj[0] is its selection marker. A first tap selects the entry,
 * and a second tap on a selected entry buys it through ms, using the sprite name as the item
 * value.
 */
using UnityEngine;

public class ms_list : MonoBehaviour
{
	public UILabel[] label;
	public UISprite[] sprite;
	public GameObject[] obj;
	
	
	void Start()
	{
		obj[0].active = false;
	}
	
	/// <summary>
	/// Toggles the marker off if it is on. Turning it on first clears the marker on every entry in
	/// ms.list.
	/// </summary>
	public void select()
	{
		if(obj[0].active){
			obj[0].active = false;
			return;
		}else{
			for(int i = 0; i < ms.GetInst().list.GetLength(0); i++){
				ms.GetInst().list[i].obj[0].active = false;
			}
			obj[0].active = true;
		}
	}

		
	public void btn_buy()
	{
		if(!obj[0].active){
			select();
		}else{
			// Buys the item, then select() toggles the marker back off.
			ms.GetInst().rune_buy(sprite[0].spriteName);
			select();
		}
	}
	
	
	public void btn_buy_skin()
	{
		if(!obj[0].active){
			select();
		}else{
			ms.GetInst().skin_buy(sprite[0].spriteName);
			select();
		}
	}


}
