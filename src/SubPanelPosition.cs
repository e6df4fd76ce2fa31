using UnityEngine;

public class SubPanelPosition : MonoBehaviour
{
    void Start()
	{
		// Delayed by 0.1 seconds so the parent transforms have their final scale before lossyScale
		// is read.
		this.Invoke("setScale",0.1f);
	}
	void setScale()
	{
		//resize it ,cannot be directly, it depends on lossyScale
		UIScrollView us = this.gameObject.GetComponent<UIScrollView>();
		// The scroll axis picks which lossyScale component becomes the uniform scale; only
		// vertical and horizontal are handled.
		float scale = 1;
		//assumed that all scales are same(for now, all equal to 1), so it is the same to resize by x value and  y value.	
		if(us.movement== UIScrollView.Movement.Vertical)
		{
			scale = this.transform.lossyScale.y;
		}else if(us.movement == UIScrollView.Movement.Horizontal)
		{
			scale = this.transform.lossyScale.x;
		}else
		{
			Debug.LogError("Unsupported UIScrollView Movement");
			return;
		}
		this.transform.localScale = new Vector3(scale/transform.lossyScale.x,scale/transform.lossyScale.y,scale/transform.lossyScale.z);
		UIPanel up = this.gameObject.GetComponent<UIPanel>();
		// Clip region and offset are divided by the new local scale so the visible area stays the
		// same size on screen.
		up.baseClipRegion = new Vector4(up.baseClipRegion.x/transform.localScale.x, up.baseClipRegion.y/transform.localScale.y, up.baseClipRegion.z/transform.localScale.x, up.baseClipRegion.w/transform.localScale.y);
		up.clipOffset = new Vector2((up.clipOffset.x/transform.localScale.x),(up.clipOffset.y/transform.localScale.y));
        for(int i=0;i<transform.childCount;i++)
		{
			// Children get the inverse scale so their content keeps its original size.
			transform.GetChild(i).localScale = new Vector3(1f/transform.localScale.x, 1f/transform.localScale.y, 1f/transform.localScale.z);
		}
	}
}
