/*
 * Shows and drives a room's build countdown. Each TimeManager tick decrements the parent
 * RoomComponet's roomData.time and refreshes the time and diamond cost labels. The "btn" child
 * pays the shown cost to finish at once. Tick is subscribed in Awake, but roomData is only set in
 * Start.
 */
using System.Collections.Generic;
using TinyFrameWork;
using UnityEngine;
					
public class OnProgressValueChange : MonoBehaviour
{
	private UISlider silder;
	private RoomData roomData;

	private UILabel timeLabel;
	private UILabel costLabel;
	
	private void Awake()
	{
		silder = GetComponent<UISlider>();
		// Subscribed before Start assigns roomData, so Tick must tolerate a null roomData.
		TimeManager.Instance.TickAction += Tick;
		
		UIEventListener.Get(GameCommon.FindObject(gameObject, "btn")).onClick = OnClik;
	}
	
	void Start ()
	{
		// The parent object must carry a RoomComponet.
		roomData = transform.parent.gameObject.GetComponent<RoomComponet>().roomData;
		timeLabel = GameCommon.FindComponet<UILabel>(gameObject, "time");
		costLabel = GameCommon.FindComponet<UILabel>(gameObject, "cost");
		timeLabel.text = GameManager.FormatTimeBySecond(roomData.time);
		costLabel.text =  GameManager.GetCostDiamondByTime(roomData.time) + "";
	}
	
	private void OnValueChange(float value)
	{
		silder.value = value;
		
	}
	
	/// <summary>
	/// Unsubscribing stops further countdown. The star amount comes from the room's "people" config
	/// entry. The room is left finished (time 0), whichever path called this.
	/// </summary>
	private void OnComplete()
	{
		roomData.time = 0;
		gameObject.SetActive(false);
		TimeManager.Instance.TickAction -= Tick;
		PeepsManager.Instance.CreatePeepsObjByRoom(transform.parent.gameObject);
		SoundManager.Instance.PlaySound("build");
		Dictionary<string,string> room = TableManager.GetDicConfigByRoomCode(roomData.code);
		int star = int.Parse(room["people"]);
		GameManager.Instance.AddStar(star);
		PlayerData.SaveGameData();
		if(roomData.RoomID == 100002)
		{
			UIMessage.ShowMessage(LocalizeManager.GetString("tut.office.1"),false);
		}
	}
	
	private void Tick()
	{
		if(roomData == null)
		{
			return;
		}
		roomData.time--;
		// Time is clamped at zero so the labels show zero rather than a negative time; reaching
		// zero here does not call OnComplete.
		if(roomData.time <= 0)
		{
			roomData.time = 0;	
		}
		timeLabel.text = GameManager.FormatTimeBySecond(roomData.time);
		costLabel.text =  GameManager.GetCostDiamondByTime(roomData.time) + "";
	}
	
	public void OnClik(GameObject go)
	{
		int costNum = 0;
		// The cost is reparsed from the label, so it matches the last tick; unparsable text or
		// zero returns early and leaves the windows open.
		int.TryParse(costLabel.text,out costNum);
		if(costNum <= 0)
		{
			return;
		}
		
		
		// With enough diamonds the cost is deducted and the room completes; otherwise a toast
		// appears. Both windows are hidden in either case.
		if(GameManager.Instance.CheckDiamond(costNum))
		{	
			GameManager.Instance.AddDiamond(-costNum);
			roomData.time = 0;
			OnComplete();
		}
		else
		{
			UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
		}
		UIManager.GetInstance().HideWindow(WindowID.WindowID_UIRoomInfo);
		UIManager.GetInstance().HideWindow(WindowID.WindowID_UIPeopleInfo);
	
	}
}
