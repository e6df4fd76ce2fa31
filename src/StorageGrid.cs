/*
 * Lays out warehouse items in a grid three columns wide. refresh collects every item id with a
 * positive count, sorts the ids in ascending order, reuses existing StorageItem objects by
 * position, creates new ones as needed and destroys any extras. It returns the total number of
 * units held.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorageGrid : MonoBehaviour {

	public GameObject preStorageItem;
	private List<StorageItem> lsItem;

	private float scrollH;

	private float itemH = 124f;
	private float itemW = 144f;

	private float[] PREX = {-292f, -144f, 4f};

	void Awake(){
		lsItem = new List<StorageItem>();
	}

	private void InitScrollView(int num){
		// Integer division gives the row count. For example, 7 items give 6/3+1 = 3 rows, for a
		// height of 372. With 0 items, -1/3 truncates to 0, so one row is still reserved.
		scrollH = itemH * ((num - 1) / 3 + 1);
	}

	private StorageItem addItem(int num){
		Transform tr = Mh.createObject(preStorageItem, transform, "Item" + num);
		SetItemPosition(tr, num);
		StorageItem item = tr.GetComponent<StorageItem>();

		return item;
	}

	private void SetItemPosition(Transform tr, int num){
		int row = ((num - 1) / 3 + 1);
		float spaceY = 3f;


		// num is 1-based. For example, item 5 sits in row 2 and in column 4%3 = 1, at x = -144.
		// With scrollH at 372, y = 186-62-127 = -3.
		float x = PREX[(num - 1) % 3];
		float y = (scrollH /2) - (itemH / 2) - (spaceY + itemH) * (row - 1);

		tr.localPosition = new Vector3(x, y, 0f);
	}

	//README 刷新仓库,将物品数量完整展现
	public int refresh(){
		int totalNum = 0;

		//README 将物品的id给记录，然后进行排序
		List<int> stockedIds = new List<int>();
		// Keys are copied into a list before looping, and only ids whose count is positive get a
		// cell.
		List<int> lsItemKey = new List<int>(Info.itemNumDic.Keys);
		for (int i = 0; i < lsItemKey.Count; i++) {
			int num = Info.getItemNum(lsItemKey[i]);
			if(num > 0) {
				stockedIds.Add(lsItemKey[i]);
				totalNum += num;
			}
		}
		stockedIds.Sort();
		//END

		InitScrollView(stockedIds.Count);

		for(int i = 0; i < stockedIds.Count; i ++){
			int id = stockedIds[i];
			StorageItem item = null;
			if(i >= lsItem.Count){
				item = addItem(i + 1);
				lsItem.Add(item);
			}else{
				item = lsItem[i];
				// Reused cells are moved again, because the scroll height and their order can
				// change between refreshes.
				SetItemPosition(item.transform, i + 1);
			}
			item.setType(id);
			item.refresh();
		}

		//将多余的item销毁
		if(lsItem.Count > stockedIds.Count){
			List<StorageItem> lsOverflow = lsItem.GetRange(stockedIds.Count, lsItem.Count - stockedIds.Count);
			lsItem.RemoveRange(stockedIds.Count, lsItem.Count - stockedIds.Count);
			for(int i = 0; i < lsOverflow.Count; i ++){
				// The extra cells are taken out of the list first, so the list never holds a
				// destroyed object while they are being destroyed.
				GameObject.DestroyImmediate(lsOverflow[i].gameObject);
			}
			lsOverflow.Clear();
		}

		return totalNum;
	}

}
