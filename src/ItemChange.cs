/*
 * Plays queued item-count popups one at a time. AddChange queues an ItemNum, and Update hands the
 * next one to a free pooled ItemChangeItem, at most once every 0.3 seconds. Popups come back
 * through ReturnItemChange, so changes wait while every pooled popup is busy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemChange : MonoBehaviour
{
	public static ItemChange instance;
	
	private const float TIME_INTERVAL = 0.3f;
	
	private Queue<ItemNum> queItemChange;
	public List<Transform> lsTrItem;
	private Queue<ItemChangeItem> queFreeItem;
	
	private float time;
	
	private void Awake()
	{
		instance = this;
		queItemChange = new Queue<ItemNum>();
		queFreeItem = new Queue<ItemChangeItem>();
		for (int i = 0; i < lsTrItem.Count; i ++)
		{
			queFreeItem.Enqueue(lsTrItem[i].GetComponent<ItemChangeItem>());
		}
		
		time = TIME_INTERVAL;
	}
	
	private void Update()
	{
		if (time > 0)
		{
			time -= Time.deltaTime;
		}
		
		// The timer stays at or below zero while nothing can be shown, so a waiting change starts
		// on the first frame a popup is free.
		if (time <= 0 && queItemChange.Count > 0 && queFreeItem.Count > 0)
		{
			DequeChange();
			time = TIME_INTERVAL;
		}
	}

    /// <summary>
    /// Both queues must be non-empty, because Queue.Dequeue throws on an empty queue.
    /// </summary>
    public void DequeChange()
	{
		ItemNum item = queItemChange.Dequeue();
		ItemChangeItem itemScript = queFreeItem.Dequeue();
		
		itemScript.SetItemNum(item);
		itemScript.StartTween();
	}
	
	public void AddChange(ItemNum itemNum)
	{
		queItemChange.Enqueue(itemNum);
	}
	
	public void ReturnItemChange(ItemChangeItem item)
	{
		queFreeItem.Enqueue(item);
	}
}
