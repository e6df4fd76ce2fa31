/*
 * Press-and-hold sound button. While pressed, the icon shows the lit sprite and playSound is
 * called. On release, the normal sprite returns and stopSound is called.
 */
using UnityEngine;

public class BtnSound : MonoBehaviour
{

    bool isPress;

    UISprite spriteIcon;

    void Awake()
    {
        spriteIcon = transform.Find("SpriteIcon").GetComponent<UISprite>();

        UIEventListener.Get(gameObject).onPress = press;
    }

    void Update()
    {

    }

    void playSound()
    {

    }

    void stopSound()
    {

    }


    private void press(GameObject go, bool isPress)
    {
        // Keeps the latest press state from the listener.
        this.isPress = isPress;
        if (isPress)
        {
            playSound();
            spriteIcon.spriteName = "UI_sound_light";
        }
        else
        {
            stopSound();
            spriteIcon.spriteName = "UI_sound";
        }
    }
}
