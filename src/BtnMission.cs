/*
 * Mission button that shows or hides its child "Note" sprite. SetNote switches the sprite and its
 * alpha tween together, so the alpha animation runs only while the note is visible.
 */
using UnityEngine;

public class BtnMission : MonoBehaviour
{

    public static BtnMission instance;

    TweenAlpha tweenNote;

    UISprite spriteNote;

    void Awake()
    {
        instance = this;

        spriteNote = transform.Find("Note").GetComponent<UISprite>();

        tweenNote = transform.Find("Note").GetComponent<TweenAlpha>();
    }

    public void SetNote(bool note)
    {
        if (note)
        {
            tweenNote.enabled = true;
            spriteNote.enabled = true;
        }
        else
        {
            tweenNote.enabled = false;
            spriteNote.enabled = false;
        }
    }
}
