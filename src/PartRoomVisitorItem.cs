/*
 * Shows one room visitor offer and pays its coin price, either at once or after a rewarded video
 * succeeds. Display fills the icon, name, dialog and price from a VisitorConfig and stores that
 * config. A click sends video visitors through the ad callback into CollectReward, and sends other
 * visitors straight there. CollectReward adds coins and closes the panel one second later, so
 * Display must run before any click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PartRoomVisitorItem : MonoBehaviour
{
	public void Display(VisitorConfig config)
	{
		base.gameObject.SetActive(true);
		this.visitorConfig = config;
		this.Im_Icon.sprite = Resources.Load<Sprite>(this.visitorConfig.Icon);
		this.Im_Icon.SetNativeSize();
		this.Label_Name.text = this.visitorConfig.VisitorName;
		// Any {0} in the dialog receives the price, so "Pay {0}" with price 50 gives "Pay 50".
		this.Label_Dialog.text = string.Format(this.visitorConfig.Dialog, this.visitorConfig.Price);
		this.Label_Price.text = string.Concat(this.visitorConfig.Price);
		// Only non-video visitors get a room here, and only when the panel reports a first
		// showing.
		if (!this.visitorConfig.IsVideo && UIRoomVisitor.GetInstance().GetFirstTime())
		{
			string roomKey = RoomDataManager.GetInstance().TryAssignVisitor(this.visitorConfig.Key);
			// A null or empty room key means no room was assigned, so the camera is not moved.
			if (!string.IsNullOrEmpty(roomKey) && RoomSceneManager.GetInstance() != null)
			{
				RoomSceneManager.GetInstance().UpdateAreaAndFocus(this.visitorConfig.Key, roomKey, true);
			}
			if (!UIRoomVisitor.GetInstance().GetFromOtherScene())
			{
				RenveVanHelper.LogEvent("getItem", new object[]
				{
					this.visitorConfig.Key,
					8
				});
			}
		}
	}

	public void CollectReward()
	{
		SaveData.AddCoin(this.visitorConfig.Price, this.Label_Price.transform.position, true);
		// Disabling the button before the one-second close blocks a second payout in that window.
		base.GetComponent<Button>().interactable = false;
		base.Invoke("CloseVisitor", 1f);
		string roomKey = RoomDataManager.GetInstance().TryAssignVisitor(this.visitorConfig.Key);
		if (!string.IsNullOrEmpty(roomKey) && RoomSceneManager.GetInstance() != null)
		{
			RoomSceneManager.GetInstance().UpdateAreaAndFocus(this.visitorConfig.Key, roomKey, true);
		}
	}

	private void CloseVisitor()
	{
		base.gameObject.SetActive(false);
		UIRoomVisitor.GetInstance().OnVisitorTaken();
		UIRoomVisitor.GetInstance().Close();
	}

	public void ButtonEvent_Click()
	{
		if (this.visitorConfig.IsVideo)
		{
			if (!UIRoomVisitor.GetInstance().GetFromOtherScene())
			{
				RenveVanHelper.LogEvent("itemPopup", new object[]
				{
					1,
					this.visitorConfig.Key,
					5
				});
			}
			// The placement depends on the panel's other-scene flag.
			AdsManager.ShowRewardedVideo(UIRoomVisitor.GetInstance().GetFromOtherScene() ? AdsManager.AdPlacement.RoomVisitorMain : AdsManager.AdPlacement.RoomVisitorGameOver, null, this.OnRewardedAdFinished);
		}
		else
		{
			this.CollectReward();
		}
		EventTracker.PlayOneShot("Common:button");
		Haptics.Vibrate(1);
	}

	public Image Im_Icon;

	public Text Label_Name;

	public Text Label_Dialog;

	public Text Label_Price;

	private VisitorConfig visitorConfig;

	private void OnRewardedAdFinished(bool success)
	{
		// A failed ad pays nothing and leaves the button enabled for another try.
		if (success)
		{
			if (!UIRoomVisitor.GetInstance().GetFromOtherScene())
			{
				RenveVanHelper.LogEvent("itemPopup", new object[]
				{
					2,
					this.visitorConfig.Key,
					5
				});
				RenveVanHelper.LogEvent("getItem", new object[]
				{
					this.visitorConfig.Key,
					7
				});
			}
			else
			{
				RenveVanHelper.LogEvent("getItem", new object[]
				{
					this.visitorConfig.Key,
					12
				});
			}
			this.CollectReward();
		}
	}
}
