/*
 * Shows a house's state on its icon: lock and new badges follow the house, and while the house
 * reports a note the icon and its news overlay blink together. setProduceHouse must be called
 * before SmallPicShow or myupdate, because both read the house. myupdate starts or stops the blink
 * when the note state changes, then steps both alphas by DELTA and reverses at the ends.
 */
using UnityEngine;

public class HouseIcon : MonoBehaviour {
	private const float DELTA = 0.05f;

	private Transform icon; 
	private Transform trLock;
	private Transform trNew;
	private bool isShowNews;

	private UISprite spriteNews;
	private UISprite spriteIcon;

	private float alpha;
	private float delta;

	private BaseHouse house;

	void Awake () {
		this.isShowNews = false;
		this.icon = this.transform.FindChild ("newsIcon");
		this.trLock = base.transform.Find ("SpriteLock");
		this.trNew = base.transform.Find ("SpriteNew");
		this.spriteNews = this.icon.GetComponent<UISprite> ();
		this.spriteNews.alpha = 0;

		this.spriteIcon = this.transform.GetComponent<UISprite> ();
		this.spriteIcon.alpha = 1;
	}

	public void setProduceHouse(BaseHouse house) {
		this.house = house;
	}

	public void SmallPicShow () {
		if (this.house.isLocked()) {
			this.trLock.gameObject.active = true;
		} else {
			this.trLock.gameObject.active = false;
		}

		if (this.house.isNew ()) {
			this.trNew.gameObject.active = true;
		} else {
			this.trNew.gameObject.active = false;
		}
	}

	void showNews() {
		this.isShowNews = true;
		this.alpha = 0;
		this.delta = DELTA;
	}

	void stopNews() {
		this.isShowNews = false;
		// Stopping resets to the resting look: news icon hidden, main spriteNews fully opaque.
		this.spriteNews.alpha = 0;
		this.spriteIcon.alpha = 1;
	}

	public bool isShowNewsing() {
		return this.isShowNews;
	}


	//update in update fuction of HouseItem
	public void myupdate() {
		if (this.house.isNote () && !this.isShowNews) {
			showNews();
		} else if(!this.house.isNote() && this.isShowNews) {
			stopNews();
		}

		if (this.isShowNews) {
			this.spriteNews.alpha = this.alpha;
			this.spriteIcon.alpha = this.alpha;

			this.alpha += this.delta;
			// Alpha overshoots before turning: stepping by 0.05 from 0 it reaches about 1.05
			// before delta flips, and the alpha applied lags one step behind.
			if(this.alpha > 1) {
				this.delta = -DELTA;
			} else if(this.alpha < 0) {
				this.delta = DELTA;
			}
		}
	}
}
