using UnityEngine;

//Every scene object is added with a script, which can use to easy the add the collider
public class SceneItem : MonoBehaviour {

	void Start () {
		addAllCollider ();
	}
	
	void Update () {
	}

	/// <summary>
	/// Only children of these named groups get colliders; a missing group is skipped.
	/// </summary>
	void addAllCollider() {
		string[] items = new string[] { "HouseElse", "Box", "Function", "Hill", "Item", "Light"
			, "Tree", "Wall", "HouseFunc" };
		foreach (string name in items) {
			this.addChildColliderByName (name);
		}

	}

	//add a MeshCollider to all child objects
	void addChildCollider(Transform trParent) {
		if (trParent == null) {
			return;
		}
		
		for (int i = 0; i < trParent.childCount; i++) {
			Transform tr = trParent.GetChild(i);
			// Only direct children receive a MeshCollider; deeper descendants are not touched.
			tr.gameObject.AddComponent<MeshCollider>();
		}
	}
	
	void addChildColliderByName(string name) {
		this.addChildCollider (base.transform.Find (name));
	}
}
