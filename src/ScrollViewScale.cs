/*
 * Evens out the scale of a scroll view after layout, so scrolling moves at the same rate on
 * screens with different aspect ratios.
 */
using UnityEngine;

public class ScrollViewScale : MonoBehaviour {
	// Use this for initialization
	void Start () {
		//手机分辨率和padd分辨率不一样,修正scrollview滚动速度的误差
		Invoke("setScale", 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void setScale(){
		// The world scale is read before localScale is changed, so all three values describe the
		// starting state.
		float scaleX = transform.lossyScale.x;
		float scaleY = transform.lossyScale.y;
		float scaleZ = transform.lossyScale.z;

		UIScrollView uiScroll = transform.GetComponent<UIScrollView>();

		float scale = 1f;
		if(uiScroll.movement == UIScrollView.Movement.Vertical){
			scale = transform.lossyScale.y;
		}else if(uiScroll.movement == UIScrollView.Movement.Horizontal){
			scale = transform.lossyScale.x;
		}

		// Each axis is set to the chosen scale over its current world scale. For example, a world
		// scale of (0.5,0.8,1) on a vertical view gives a chosen scale of 0.8 and a localScale of
		// (1.6,1,0.8).
		transform.localScale = new Vector3(scale / scaleX, scale / scaleY, scale / scaleZ);

		Vector3 subScale = transform.localScale;

		UIPanel uiPanel = gameObject.GetComponent<UIPanel>();
		Vector4 oriVec = uiPanel.baseClipRegion;
		// The clip region and offset are divided by the new local scale, so the visible area does
		// not grow or shrink with it.
		uiPanel.baseClipRegion = new Vector4(oriVec.x / subScale.x, oriVec.y / subScale.y, oriVec.z / subScale.x, oriVec.w / subScale.y);
		
		uiPanel.clipOffset = new Vector2(uiPanel.clipOffset.x / subScale.x, uiPanel.clipOffset.y / subScale.y);

		for(int i = 0; i < transform.childCount; i ++){
			// Direct children get the inverse scale, so their content keeps its size.
			transform.GetChild(i).localScale = new Vector3(1f / subScale.x, 1f / subScale.y, 1f / subScale.z);
		}
	}
}
