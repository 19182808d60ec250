// Stand-in for the ad SDK's banner controller (AdvertBannerController): a persistent singleton of
// the first scene that prints the banner being shown or hidden (no banner once ads are removed).
using UnityEngine;

public class AdvertBannerController : MonoBehaviour
{
	public static AdvertBannerController Instance { get; set; }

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

	public void ShowBanner()
	{
		if (AdCompanyController.Instance && AdCompanyController.Instance.AreAdsRemoved())
		{
			Debug.Log("AdvertBanner: banner not shown, ads removed");
			return;
		}
		Debug.Log("AdvertBanner: show banner");
	}

	public void HideBanner()
	{
		Debug.Log("AdvertBanner: hide banner");
	}
}
