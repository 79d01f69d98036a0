/*
 * Serves as one inventory grid entry. select decodes the kind in temp[3] to choose riList for 0,
 * chestiList for 1 or siList for 2. It then finds the row whose stored id equals DataConverter.e
 * applied to the icon's sprite name, and copies that row's details into piv's detail panel.
 */
using UnityEngine;

public class pivList : MonoBehaviour
{
	public UILabel[] label;
	public UISprite[] sprite;
	
	/// <summary>
	/// Filled by piv.func_up_inven: [0] is the value btn_use sends, [1] and [2] are extra row
	/// values, and [3] is the kind.
	/// </summary>
	public string[] temp = new string[10];
	
	public void select()
	{
		// Every branch fills three labels: the row's decoded name, this entry's count label with a
		// suffix, and a third line. For kind 0 that line is the iiopString text chosen by the
		// decoded bi[4] joined with the decoded bi[3]. For kind 1 it is the decoded bi[2], and for
		// kind 2 it is fixed text. Any other kind, or no matching row, leaves the panel unchanged.
		if(DataConverter.GetInst().d_string(temp[3]).Equals("0")){
			for(int i = 0; i < TableManager.GetInst().riList.Count; i++){
				if(TableManager.GetInst().riList[i].bi[0].Equals(DataConverter.GetInst().e(sprite[1].spriteName))){
					piv.GetInst().siLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[1]);
					piv.GetInst().siLabel[1].text = label[0].text + " 개";
					piv.GetInst().siLabel[2].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiopString[DataConverter.GetInst().d_int(TableManager.GetInst().riList[i].bi[4])]) + DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[3]);
					piv.GetInst().siSprite[0].spriteName = sprite[1].spriteName;
					piv.GetInst().siSprite[0].atlas = sprite[1].atlas;
					piv.GetInst().siObj.active = true;
					// Shares this entry's temp array with piv rather than copying it, so later
					// changes to temp, such as func_up_inven clearing a hidden slot, also show in
					// siTemp.
					piv.GetInst().siTemp = temp;
					
					// Resets every entry's background before highlighting this one; the truth test
					// on each entry skips missing or destroyed ones.
					for(int k = 0; k < piv.GetInst().list.Count; k++){
						if(piv.GetInst().list[k])piv.GetInst().list[k].sprite[0].color = new Color(0f, 0.53f, 0.42f);
					}
					sprite[0].color = new Color(0f, 1f, 0.8f);
				}
			}
		}else if(DataConverter.GetInst().d_string(temp[3]).Equals("1")){
			for(int i = 0; i < TableManager.GetInst().chestiList.Count; i++){
				if(TableManager.GetInst().chestiList[i].bi[0].Equals(DataConverter.GetInst().e(sprite[1].spriteName))){
					piv.GetInst().siLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[i].bi[1]);
					piv.GetInst().siLabel[1].text = label[0].text + " 개";
					piv.GetInst().siLabel[2].text = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[i].bi[2]);
					piv.GetInst().siSprite[0].spriteName = sprite[1].spriteName;
					piv.GetInst().siSprite[0].atlas = sprite[1].atlas;
					piv.GetInst().siObj.active = true;
					piv.GetInst().siTemp = temp;
					
					for(int k = 0; k < piv.GetInst().list.Count; k++){
						if(piv.GetInst().list[k])piv.GetInst().list[k].sprite[0].color = new Color(0f, 0.53f, 0.42f);
					}
					sprite[0].color = new Color(0f, 1f, 0.8f);
				}
			}
		}else if(DataConverter.GetInst().d_string(temp[3]).Equals("2")){
			for(int i = 0; i < TableManager.GetInst().siList.Count; i++){
				if(TableManager.GetInst().siList[i].bi[0].Equals(DataConverter.GetInst().e(sprite[1].spriteName))){
					piv.GetInst().siLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[1]);
					piv.GetInst().siLabel[1].text = label[0].text + " 개";
					piv.GetInst().siLabel[2].text = "챔피언 스킨";
				
					piv.GetInst().siSprite[0].spriteName = sprite[1].spriteName;
					piv.GetInst().siSprite[0].atlas = sprite[1].atlas;
					piv.GetInst().siObj.active = true;
					piv.GetInst().siTemp = temp;
					
					for(int k = 0; k < piv.GetInst().list.Count; k++){
						if(piv.GetInst().list[k])piv.GetInst().list[k].sprite[0].color = new Color(0f, 0.53f, 0.42f);
					}
					sprite[0].color = new Color(0f, 1f, 0.8f);
				}
			}
		}
	}
}
