using UnityEngine;

/// <summary>
/// A knife's work state; BaseType routes Unity's lifecycle messages into the my* hooks.
/// </summary>
public class BaseKnifeType : BaseType {

    protected bool isWorked;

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
