using UnityEngine;

/// <summary>
/// The store's show room (Resources "Buildings/Warehouse"), made on each store visit: the camera
/// rig "CubeCamera" looks at "Body", under which the chosen machine or part is shown as the child
/// named by its id.
/// </summary>
public class WareHouse : MonoBehaviour {

    public static WareHouse instance;

    private Transform trCubeCamera;
    private Transform trBody;

    void Awake() {
        instance = this;
        trCubeCamera = transform.Find("CubeCamera");
        trBody = transform.Find("Body");
    }

    public Transform getCubeCamera() {
        return trCubeCamera;
    }

    public Transform getBody() {
        return trBody;
    }

    public void ShowMachine(int vehicleId) {
        show(vehicleId);
    }

    public void ShowPart(int partId) {
        show(partId);
    }

    private void show(int id) {
        for (int i = 0; i < trBody.childCount; i++) {
            trBody.GetChild(i).gameObject.SetActiveRecursively(false);
        }
        trBody.Find(id.ToString()).gameObject.SetActiveRecursively(true);
    }

    public void Close() {
        Destroy(gameObject);
    }
}
