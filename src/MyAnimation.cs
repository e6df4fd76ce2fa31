using System.Collections.Generic;

/// <summary>
/// Frame animation of a sprite: shows each sprite name for frameTime seconds, in a loop.
/// </summary>
public class MyAnimation {

	private UISprite sprite;
	private List<string> lsFrame;
	private float frameTime;
	private float time;
	private int index;

	public MyAnimation(UISprite sprite, List<string> lsFrame, float frameTime) {
		this.sprite = sprite;
		this.lsFrame = lsFrame;
		this.frameTime = frameTime;
	}

	public void update(float deltaTime) {
		time += deltaTime;
		if(time >= frameTime) {
			time -= frameTime;
			index = (index + 1) % lsFrame.Count;
			setFrame();
		}
	}

	public void reset() {
		time = 0f;
		index = 0;
		setFrame();
	}

	private void setFrame() {
		sprite.spriteName = lsFrame[index];
		sprite.MakePixelPerfect();
	}
}
