// Stand-in for the ad company's SDK controller (AdCompanyController): a persistent singleton of the
// first scene that prints the first-level notice and keeps the "ads removed" flag in PlayerPrefs.
using UnityEngine;

public class AdCompanyController : MonoBehaviour
{
	const string AdsRemovedKey = "AdsRemoved";

	public static AdCompanyController Instance { get; set; }

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(this);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void FirstLevelIsLoaded()
	{
		Debug.Log("AdCompany: first level loaded" + (AreAdsRemoved() ? " (ads removed, no advert)" : ""));
	}

	public void RemoveAds()
	{
		PlayerPrefs.SetInt(AdsRemovedKey, 1);
		Debug.Log("AdCompany: ads removed");
	}

	public bool AreAdsRemoved()
	{
		return PlayerPrefs.GetInt(AdsRemovedKey, 0) == 1;
	}

	public bool IsMixpanelGPActive()
	{
		return true;
	}
}
