/*
 * One mission goal row: a count label, an item icon and a check hook that shows once the current
 * count reaches the target. The hook is hidden in Awake until setNum is called.
 */
using UnityEngine;

public class MissionInfoItem:MonoBehaviour
{
	Transform trLabelNum;
	Transform trSpriteType;
	int curNum;
	int targetNum;

	Transform trHook;

	public MissionInfoItem ()
	{
	}

	void Awake(){
		trLabelNum = transform.Find ("LabelNum");
		trSpriteType = transform.Find ("SpriteType");

		trHook = transform.Find ("SpriteHook");

		hideHook ();
	}

	void Start(){

	}

	void Update(){

	}

	public int getCurNum(){
		return curNum;
	}

	public int getTargetNum(){
		return targetNum;
	}

	/// <summary>
	/// Writes the label as current/target; for example 3 and 5 give "3/5" with the hook hidden,
	/// while 5 and 5 or 6 and 5 show it.
	/// </summary>
	public void setNum(int curNum,int targetNum){
		this.curNum = curNum;
		this.targetNum = targetNum;
		trLabelNum.GetComponent<UILabel> ().text = curNum + "/" + targetNum;

		if (isFinish ()) {
			showHook();
		}else{
			hideHook();
		}
	}

	public void setType(int type){
		trSpriteType.GetComponent<UISprite> ().spriteName = Info.getItemSpriteName (type);
	}

	public void showHook(){
		NGUITools.SetActive(trHook.gameObject,true);
	}

	public void hideHook(){
		NGUITools.SetActive(trHook.gameObject,false);
	}

	/// <summary>
	/// True when the current count meets or passes the target, so a target of 0 is always finished.
	/// </summary>
	public bool isFinish(){
		return curNum >= targetNum;
	}
}
