/*
 * Base component with a virtual setItemInfo that does nothing until a subclass overrides it.
 */
using UnityEngine;

public class BaseBoardInfoTo : MonoBehaviour
{
    public virtual void setItemInfo(BoardItemTo itemTo)
    {

    }
}
