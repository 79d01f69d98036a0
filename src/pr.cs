/*
 * Places entries from UiManager's pivList into four groups of slots and derives summed option
 * totals from them. setPR clears every slot, then puts each entry whose info[1] matches the
 * encoded "0" into the first free slot of the group chosen by its decoded info[4] ("re0" to
 * "re3"), with option values looked up in TableManager.riList. viewop adds up those option strings
 * per index across all slots, writes the labels and stores encoded totals in UiManager.rop, so its
 * totals reflect the last setPR. unset and func_rune_unset_result form a request/response pair for
 * removing one entry, guarded by csw[14] and ulock.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class pr : MonoBehaviour {
	/// <summary>
	/// Each group receives only entries whose decoded info[4] names it; once a group has no free
	/// slot, further entries of that kind are dropped.
	/// </summary>
	public pr_list[] list0;
	public pr_list[] list1;
	public pr_list[] list2;
	public pr_list[] list3;
	public UILabel[] label;
	public UIGrid grid;
	/// <summary>
	/// While true, unset returns without sending; unset sets it on each request it sends, and an
	/// error response resets it.
	/// </summary>
	public bool ulock = false;
	public string[] ropTemp = new string[10];
	// static
	private static pr inst = null;
	public static pr GetInst(){return inst;}
	// awake
	void Awake(){inst = this;}

	/// <summary>
	/// Rebuilds every slot from UiManager's pivList. Clears all four groups first, so a slot counts as
	/// free exactly when its icon sprite name is empty.
	/// </summary>
	public void setPR() {
		// Cleared slots get a dark grey base (0.32 per channel); pr_list.set turns it white once
		// an icon name is assigned.
		float _alpha = 0.32f;
		// Clearing the icon name is what frees a slot for the fill loop below, and clearing op
		// keeps viewop from summing values left by an earlier call.
		for(int i=0;i<list0.GetLength(0);i++) {
			list0[i].sprite[1].spriteName = "";
			list0[i].sprite[0].color = new Color(_alpha,_alpha,_alpha);
			list0[i].label[0].text = "";
			for(int j=0;j<list0[i].temp.GetLength(0);j++) {
				list0[i].temp[j] = "";
			}
			for(int j=0;j<list0[i].op.GetLength(0);j++) {
				list0[i].op[j] = "";
			}
		}
		for(int i=0;i<list1.GetLength(0);i++) {
			list1[i].sprite[1].spriteName = "";
			list1[i].sprite[0].color = new Color(_alpha,_alpha,_alpha);
			list1[i].label[0].text = "";
			for(int j=0;j<list1[i].temp.GetLength(0);j++) {
				list1[i].temp[j] = "";
			}
			for(int j=0;j<list1[i].op.GetLength(0);j++) {
				list1[i].op[j] = "";
			}
		}
		for(int i=0;i<list2.GetLength(0);i++) {
			list2[i].sprite[1].spriteName = "";
			list2[i].sprite[0].color = new Color(_alpha,_alpha,_alpha);
			list2[i].label[0].text = "";
			for(int j=0;j<list2[i].temp.GetLength(0);j++) {
				list2[i].temp[j] = "";
			}
			for(int j=0;j<list2[i].op.GetLength(0);j++) {
				list2[i].op[j] = "";
			}
		}
		for(int i=0;i<list3.GetLength(0);i++) {
			list3[i].sprite[1].spriteName = "";
			list3[i].sprite[0].color = new Color(_alpha,_alpha,_alpha);
			list3[i].label[0].text = "";
			for(int j=0;j<list3[i].temp.GetLength(0);j++) {
				list3[i].temp[j] = "";
			}
			for(int j=0;j<list3[i].op.GetLength(0);j++) {
				list3[i].op[j] = "";
			}
		}

		// _check makes each pivList entry land in at most one slot: once set, the rest of that
		// group's loop does nothing.
		for(int i=0;i<UiManager.GetInst().pivList.Count;i++) {
			bool _check = false;
			// info[1] is compared in encoded form against DataConverter's encoding of "0", and
			// info[4] must be non-empty before it is decoded; entries failing either test are
			// skipped.
			if(UiManager.GetInst().pivList[i].info[1].Equals(DataConverter.GetInst().e("0")) && UiManager.GetInst().pivList[i].info[4].Length > 0) {
				if(DataConverter.GetInst().d_string(UiManager.GetInst().pivList[i].info[4]).Equals("re0")) {
					for(int j=0;j<list0.GetLength(0);j++) {
						if(!_check) {
							// First free slot wins: with slots 0 and 1 already filled by earlier
							// entries, the next matching entry goes to slot 2.
							if(list0[j].sprite[1].spriteName.Length == 0) {
								_check = true;
								// Copies info[0] through info[temp.Length - 1], so info needs at
								// least as many fields as temp (10 by default).
								for(int k=0;k<list0[j].temp.GetLength(0);k++) {
									list0[j].temp[k] = UiManager.GetInst().pivList[i].info[k];
								}
								// Every riList row whose bi[0] equals info[2] writes its bi[3]
								// into op at the index decoded from bi[4]; that index must fall
								// within op, and a later row with the same index overwrites an
								// earlier one.
								for(int k=0;k<TableManager.GetInst().riList.Count;k++) {
									if(TableManager.GetInst().riList[k].bi[0].Equals(UiManager.GetInst().pivList[i].info[2])) {
										list0[j].op[DataConverter.GetInst().d_int(TableManager.GetInst().riList[k].bi[4])] = TableManager.GetInst().riList[k].bi[3];
									}
								}
								list0[j].set();
							}
						}
					}
				}
				else if(DataConverter.GetInst().d_string(UiManager.GetInst().pivList[i].info[4]).Equals("re1")) {
					for(int j=0;j<list1.GetLength(0);j++) {
						if(!_check) {
							if(list1[j].sprite[1].spriteName.Length == 0) {
								_check = true;
								for(int k=0;k<list1[j].temp.GetLength(0);k++) {
									list1[j].temp[k] = UiManager.GetInst().pivList[i].info[k];
								}
								for(int k=0;k<TableManager.GetInst().riList.Count;k++) {
									if(TableManager.GetInst().riList[k].bi[0].Equals(UiManager.GetInst().pivList[i].info[2])) {
										list1[j].op[DataConverter.GetInst().d_int(TableManager.GetInst().riList[k].bi[4])] = TableManager.GetInst().riList[k].bi[3];
									}
								}
								list1[j].set();
							}
						}
					}
				}
				else if(DataConverter.GetInst().d_string(UiManager.GetInst().pivList[i].info[4]).Equals("re2")) {
					for(int j=0;j<list2.GetLength(0);j++) {
						if(!_check) {
							if(list2[j].sprite[1].spriteName.Length == 0) {
								_check = true;
								for(int k=0;k<list2[j].temp.GetLength(0);k++) {
									list2[j].temp[k] = UiManager.GetInst().pivList[i].info[k];
								}
								for(int k=0;k<TableManager.GetInst().riList.Count;k++) {
									if(TableManager.GetInst().riList[k].bi[0].Equals(UiManager.GetInst().pivList[i].info[2])) {
										list2[j].op[DataConverter.GetInst().d_int(TableManager.GetInst().riList[k].bi[4])] = TableManager.GetInst().riList[k].bi[3];
									}
								}
								list2[j].set();
							}
						}
					}
				}
				else if(DataConverter.GetInst().d_string(UiManager.GetInst().pivList[i].info[4]).Equals("re3")) {
					for(int j=0;j<list3.GetLength(0);j++) {
						if(!_check) {
							if(list3[j].sprite[1].spriteName.Length == 0) {
								_check = true;
								for(int k=0;k<list3[j].temp.GetLength(0);k++) {
									list3[j].temp[k] = UiManager.GetInst().pivList[i].info[k];
								}
								for(int k=0;k<TableManager.GetInst().riList.Count;k++) {
									if(TableManager.GetInst().riList[k].bi[0].Equals(UiManager.GetInst().pivList[i].info[2])) {
										list3[j].op[DataConverter.GetInst().d_int(TableManager.GetInst().riList[k].bi[4])] = TableManager.GetInst().riList[k].bi[3];
									}
								}
								list3[j].set();
							}
						}
					}
				}
			}
		}
	}

	public void unset(string value) {
		// A call while request 14 is pending or ulock is set is ignored.
		if(TableManager.GetInst().csw[14] || ulock) {return;}
		Dictionary<string,string> d = new Dictionary<string,string>();
		// i1 and i2 are the decoded UiManager.info[0] and info[1]; i3 is the decoded value passed
		// in, which pr_list.unset takes from the slot's temp[0].
		d.Add("i1",DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		d.Add("i2",DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		d.Add("i3",DataConverter.GetInst().d_string(value));
		TableManager.GetInst().helper.post(14,TableManager.GetInst().uList[14],d);
		TableManager.GetInst().csw[14] = true;
		// ulock is cleared when piv reloads the inventory, or in func_rune_unset_result on an error.
		ulock = true;
		// The loading indicator shown here is hidden in func_rune_unset_result on either outcome.
		loading.GetInst().on("");
	}
	
	public void func_rune_unset_result(JsonData json) {
		// The status is the first field of the first element; only "1002" counts as success.
		JsonData j = json[0];
		if(j[0].ToString().Equals("1002")) {
			// On success the inventory reload is requested and ulock is left set.
			piv.GetInst().up_inven();
			msg_mg.GetInst().room_base("탈착 완료!",Color.yellow);
		}
		else {
			msg_mg.GetInst().room_base("Error 14",Color.red);
			// Only the error path clears ulock in this class, letting another unset be sent.
			ulock = false;
		}
		loading.GetInst().off();
	}

	public void viewop() {
		// One running total per option index; op arrays longer than ten entries would index past
		// it.
		float[] f = new float[10];
		for(int i=0;i<list0.GetLength(0);i++) {
			for(int j=0;j<list0[i].op.GetLength(0);j++) {
				// Empty strings are skipped and each other value is decoded with d_float and
				// added. Example: op[3] values decoding to 1.5 and 2.25 in two slots give f[3] =
				// 3.75.
				if(list0[i].op[j].Length > 0) {
					f[j] += DataConverter.GetInst().d_float(list0[i].op[j]);
				}
			}
		}
		
		for(int i=0;i<list1.GetLength(0);i++) {
			for(int j=0;j<list1[i].op.GetLength(0);j++) {
				if(list1[i].op[j].Length > 0) {
					f[j] += DataConverter.GetInst().d_float(list1[i].op[j]);
				}
			}
		}
		
		for(int i=0;i<list2.GetLength(0);i++) {
			for(int j=0;j<list2[i].op.GetLength(0);j++) {
				if(list2[i].op[j].Length > 0) {
					f[j] += DataConverter.GetInst().d_float(list2[i].op[j]);
				}
			}
		}
		
		for(int i=0;i<list3.GetLength(0);i++) {
			for(int j=0;j<list3[i].op.GetLength(0);j++) {
				if(list3[i].op[j].Length > 0) {
					f[j] += DataConverter.GetInst().d_float(list3[i].op[j]);
				}
			}
		}

		// label must not outnumber f (10) or UiManager.rop.
		for(int i=0;i<label.GetLength(0);i++) {
			// Only a positive total is shown; a zero or negative total blanks the label.
			if(f[i] > 0) {
				// Format "#0.00" keeps two decimals and at least one integer digit: 3.75 gives
				// "3.75", 0.5 gives "0.50".
				label[i].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiopString[i]) + f[i].ToString("#0.00");
				// The label's object name becomes its index when shown and "999" when blank, set
				// before grid.Reposition runs.
				label[i].name = i.ToString();
			}
			else {
				label[i].text = "";
				label[i].name = "999";
			}
			// rop receives the encoded total for every label index, zeros included.
			UiManager.GetInst().rop[i] = DataConverter.GetInst().e(f[i]);
		}

		grid.Reposition();
	}
}
