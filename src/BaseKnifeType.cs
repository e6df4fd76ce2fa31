/*
 * Forwards Unity's Awake, Start, Update and FixedUpdate to overridable hooks and holds the work
 * flag that setWork and setIdle toggle.
 */
using UnityEngine;

public class BaseKnifeType : MonoBehaviour {

    /// <summary>
    /// Subclasses read it to gate per-frame work.
    /// </summary>
    protected bool isWorked;

    private void Awake() {
        myawake();
    }

    private void Start() {
        mystart();
    }

    // Update is called once per frame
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

    public virtual void setWork() {
        isWorked = true;
    }

    public virtual void setIdle() {
        isWorked = false;
    }

    public bool isWorking() {
        return isWorked;
    }
}
