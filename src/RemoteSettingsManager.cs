/*
 * At start, downloads each published spreadsheet as CSV, stores the raw text in PlayerPrefs under
 * the matching table key and asks that table to update. The store sheet also yields a crystal drop
 * chance. The object survives scene loads.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class RemoteSettingsManager : MonoBehaviour
{
	private readonly string[] tablesToLoad = { "managedImprovementsDBValues", "managedStoreItemsDBValues" };
	private readonly string[] urlsToLoad =
	{
		"https://docs.google.com/spreadsheets/d/e/SETTINGS_SHEET_ID/pub?gid=1223840790&single=true&output=csv",
		"https://docs.google.com/spreadsheets/d/e/SHOP_SHEET_ID/pub?gid=0&single=true&output=csv"
	};

	private bool isLoadingError = false;

	private void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		this.Init();
	}

	public void Init()
	{
		// URLs and keys are paired by index, so both arrays must keep the same length and order.
		for (int i = 0; i < this.urlsToLoad.Length; i++)
		{
			this.StartCoroutine(this.LoadRemoteDataCoroutine(this.urlsToLoad[i], this.tablesToLoad[i]));
		}
	}

	private IEnumerator LoadRemoteDataCoroutine(string url, string prefsKeyTosave)
	{
		var www = new WWW(url);
		var timeoutTimer = TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.None, Constants.RemoteSettingsManagerTimeout);
		while (www.isDone == false)
		{
			// A load still running after the 5 s timer counts as failed and leaves the saved
			// values untouched.
			if (timeoutTimer.IsDone == true)
			{
				this.isLoadingError = true;
				break;
			}

			yield return null;
		}

		if (this.isLoadingError == true || string.IsNullOrEmpty(www.error) == false)
		{
			www.Dispose();
			// The error flag is shared by every load and is cleared here before leaving.
			this.isLoadingError = false;
			yield break;
		}

		PlayerPrefs.SetString(prefsKeyTosave, www.text);

		switch (prefsKeyTosave)
		{
			case "managedImprovementsDBValues":
				ImprovementsDB.CallUpdateValues();
				break;
			case "managedStoreItemsDBValues":
				StoreItems.CallUpdateValues();
				this.SetAdditionalValues(www.text);
				break;

			default:
				break;
		}

		PlayerPrefs.Save();
		www.Dispose();
	}

	private void SetAdditionalValues(string text)
	{
		// Takes the first line that mentions dropChanceCrystal and reads its second
		// comma-separated field, so "dropChanceCrystal,0.05" stores 0.05.
		var chanceString = text
			.Split('\n')
			.Where(x => x.Contains("dropChanceCrystal"))
			.First()
			.ToString()
			.Split(',')[1];

		var chance = System.Convert.ToSingle(chanceString, System.Globalization.CultureInfo.InvariantCulture);

		PlayerPrefs.SetFloat("dropChanceCrystal", chance);
	}
}
