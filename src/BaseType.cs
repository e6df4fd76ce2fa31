using UnityEngine;

/// <summary>
/// Routes Unity's lifecycle messages into virtual hooks, and saves getJson() text at
/// Global.getJsonPath(transform).
/// </summary>
public class BaseType : MonoBehaviour {

    private void Awake() {
        myawake();
    }

    private void Start() {
        mystart();
    }

    private void Update() {
        myupdate();
    }

    private void FixedUpdate() {
        myfixedupdate();
    }

    protected virtual void myawake() {

    }

    protected virtual void mystart() {

    }

    protected virtual void myupdate() {

    }

    protected virtual void myfixedupdate() {

    }

    protected virtual string getJson() {
        return "";
    }

    public virtual void WriteJson() {
        System.IO.File.WriteAllText(Global.getJsonPath(transform), getJson());
    }

    /// <summary>
    /// False when nothing was saved for this object.
    /// </summary>
    public virtual bool readJson() {
        string path = Global.getJsonPath(transform);
        if (!System.IO.File.Exists(path)) {
            return false;
        }
        readJsonData(System.IO.File.ReadAllText(path));
        return true;
    }

    protected virtual void readJsonData(string strData) {

    }
}
