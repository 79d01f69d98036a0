/*
 * Keeps a reusable set of GameObject instances. Create instantiates disabled copies, NewItem
 * activates the first free one or grows the table by one, and RemoveItem and ClearItem return
 * objects by deactivating them. Enumeration yields only active objects. Dispose destroys every
 * instance and nulls the table; after that, enumeration, RemoveItem and ClearItem return quietly,
 * but Create and NewItem must not be called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MemoryPool :IDisposable, IEnumerable {

	private class Item {
		public bool active;
		public GameObject gameObject;
	}

	private List<Item> table = new List<Item>();

	public IEnumerator GetEnumerator () {
		if (table == null) {
			yield break;
		}
		
		int count = table.Count;
		for (int i=0; i<count; ++i) {
			var item = table[i];
			if (item.active) {
				yield return item.gameObject;
			}
		}
	}
	
	public MemoryPool () {
	}

	// 메모리 생성
	public void Create (UnityEngine.Object original, int count) {
		for (int i=0; i<count; ++i) {
			var item = new Item();
			item.active = false;
			item.gameObject = GameObject.Instantiate(original) as GameObject;
			item.gameObject.SetActive(false);
			// Random.Range with ints excludes the upper bound, so the suffix runs from 0 to 99998,
			// and names can still repeat.
			item.gameObject.name = item.gameObject.name + UnityEngine.Random.Range(0,99999);
			table.Add(item);
		}
	}
	
	// 메모리를 할당
	public GameObject NewItem (GameObject obj) {
		GameObject newObject = null;
		
		int capacity = table.Count;
		for (int i=0; i<capacity && newObject == null; ++i) {
			var item = table[i];
			if (!item.active) {
				item.active = true;
				item.gameObject.SetActive(true);
				
				newObject = item.gameObject;
			}
		}
		
		if (newObject == null) {
			// 메모리가 꽉 차 있으므로 다시 생성
			Create (obj, 1);
			
			capacity = table.Count;
			var item = table[capacity-1];
			if (!item.active) {
				item.active = true;
				item.gameObject.SetActive(true);
				
				newObject = item.gameObject;
			}
		}
		
		return newObject;
	}
	
	// 메모리에서 GameObject에 해당하는 항목을 사용하지 않는 상태로 설정
	public void RemoveItem (GameObject gameObject) {
		if (table == null || gameObject == null) {
			return;
		}
		
		int capacity = table.Count;
		for (int i=0; i<capacity; ++i) {
			var item = table[i];
			// Matches by reference and stops at the first hit; an object not in the pool is left
			// untouched.
			if (item.gameObject == gameObject) {
				item.active = false;
				item.gameObject.SetActive(false);
				break;
			}
		}
	}
	
	// 모든 할당 된 메모리 해제 (실제로는 할당되어 있지만 사용 가능한 빈 상태로 만든다)
	public void ClearItem () {
		if (table == null) {
			return;
		}
		
		int capacity = table.Count;
		for (int i=0; i<capacity; ++i) {
			var item = table[i];
			if (item != null && item.active) {
				item.active = false;
				item.gameObject.SetActive(false);
			}
		}
	}
	
	// 메모리 해제 (사실은 자신이 파괴 조작 소거 할 필요 있음)
	public void Dispose () {
		if (table == null) {
			return;
		}
		
		int capacity = table.Count;
		for (int i=0; i<capacity; ++i) {
			var item = table[i];
			UnityEngine.Object.Destroy(item.gameObject);
		}
		
		table = null;
	}
}
