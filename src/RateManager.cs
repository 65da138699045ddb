/*
 * Tracks the rate prompt's cool-down through SaveLoadManager. Rate stores the time and status 1
 * before opening the panel, CloseAndroidPopup stores 0, and OpenPlayStore stores 2 before opening
 * the app's store page; isCooledDown combines the status with the saved time.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class RateManager : MonoBehaviour {

	private static void setLastDate() {
		SaveLoadManager.setLastRate(System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
	public static bool isCooledDown() {
		string last = SaveLoadManager.getLastRate();
		if (last == string.Empty)
		{
				return true;
		}

		// The date is saved and parsed with the invariant culture, so the device's culture does not matter.
		DateTime lastDate = DateTime.Parse(last, System.Globalization.CultureInfo.InvariantCulture);
		// Math.Abs also counts a saved time in the future; .Days truncates, so 13 days 23 hours
		// counts as 13.
		int days = Math.Abs((lastDate - DateTime.Now).Days);

		// Status 2 waits 14 days, 1 waits one day and 0 waits seven; any other status never cools
		// down, while no saved time always does.
		if (SaveLoadManager.getRateStatus() == 2)
		{
				return days >= 14;
		}
		else if (SaveLoadManager.getRateStatus() == 1)
		{
				return days >= 1;
		}
		else if(SaveLoadManager.getRateStatus() == 0)
		{
				return days >= 7;
		}
		return false;
	}

	public void Rate() {
		setLastDate();
		SaveLoadManager.setRateStatus(1);
		GameManager.instance.uiManager.openRatePanel();
	}

	public void CloseAndroidPopup() {
		SaveLoadManager.setRateStatus(0);
		GameManager.instance.uiManager.closeRatePanel();
	}

	public void OpenPlayStore() {
		SaveLoadManager.setRateStatus(2);
		GameManager.instance.uiManager.closeRatePanel();
		string _identifier = "market://details?id=" + Application.identifier;
		Application.OpenURL(_identifier);
	}
}
