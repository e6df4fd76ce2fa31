using UnityEngine;


// This class is add to the root of Control-HUD, Because of the different scale between x and y. The value of the aspect ratio
// used in Camera is based on x.
public class PanelScale : MonoBehaviour {

	void Start () {
		// Delayed briefly so parent scales are settled before lossyScale is read.
		Invoke ("setScale", 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//set the scale for y 
	void setScale () {
		float xScale = this.transform.lossyScale.x;
		float yScale = this.transform.lossyScale.y;
		float zScale = this.transform.lossyScale.z;
		if (xScale != yScale) {
			// Rescales y and z to match x so the HUD is not stretched; with x 2 and y 1, y becomes
			// 2.
			this.transform.localScale = new Vector3(1.0f, xScale / yScale, xScale / zScale);
			//caculate the scale of the MapGroup, control its size by the visible value
			Transform trMap = this.transform.Find("GroupMap");
			// The map group gets the inverse factor so it keeps its original proportions.
			trMap.localScale = new Vector3(1.0f, yScale / xScale, zScale / xScale);

			UIPanel panel = this.gameObject.GetComponent<UIPanel>();
			Vector4 old = panel.baseClipRegion;
			// The clip region height is scaled the same way so clipping still covers the map.
			panel.baseClipRegion = new Vector4(0.0f, 0.0f, old.z, old.w * yScale / xScale);
		}

	}
}
