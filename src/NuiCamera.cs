/*
 * Stretches the "UI Root/Container" transform horizontally on every frame by the screen's aspect
 * ratio over 800:480. For example, 1280x720 gives 1.778 / 1.667 ≈ 1.067, and the static camera
 * field exposes this object's Camera.
 */
using UnityEngine;

public class NuiCamera : MonoBehaviour {
    Transform trContainer;

    public static Camera camera;

    void Awake() {
        camera = gameObject.GetComponent<Camera>();
        trContainer = GameObject.Find("UI Root/Container").transform;
    }

	void Start () {
        setRatio();
	}
	
    void Update()
    {
        setRatio();
    }

    void setRatio()
    {
        if (trContainer != null)
        {
            float baseRatio = 800.0f / 480.0f;
            float curRatio = (float)Screen.width / Screen.height;
            float ratio = curRatio / baseRatio;

            trContainer.localScale = new Vector3(ratio, 1, 1);
        }
    }
}
