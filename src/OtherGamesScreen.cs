using UnityEngine;

public class OtherGamesScreen : MonoBehaviour
{
    public UIButton m_backBtn;
    public UIButton m_ad1Btn;
    public UIButton m_ad2Btn;
    public UIButton m_ad3Btn;

    public string m_ad1URLiOS = string.Empty;
    public string m_ad1URLAndroid = string.Empty;

    public string m_ad2URLiOS = string.Empty;
    public string m_ad2URLAndroid = string.Empty;

    public string m_ad3URLiOS = string.Empty;
    public string m_ad3URLAndroid = string.Empty;

    public GameObject m_resultsScreenPanel;

    public static OtherGamesScreen Instance { get; set; }

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;

        gameObject.SetActive(false);
    }

    void Start()
    {
        if (Instance != this)
        {
            return;
        }

        if (m_backBtn)
        {
            UIEventListener.Get(m_backBtn.gameObject).onClick += OnClick;
        }
        if (m_ad1Btn)
        {
            UIEventListener.Get(m_ad1Btn.gameObject).onClick += OnClick;
        }
        if (m_ad2Btn)
        {
            UIEventListener.Get(m_ad2Btn.gameObject).onClick += OnClick;
        }
        if (m_ad3Btn)
        {
            UIEventListener.Get(m_ad3Btn.gameObject).onClick += OnClick;
        }
    }

    public void Show()
    {
        if (Instance != this)
        {
            return;
        }

        gameObject.SetActive(true);
    }

    void Hide()
    {
        if (Instance != this)
        {
            return;
        }

        gameObject.SetActive(false);
    }

    void OnClick(GameObject a_obj)
    {
        if (Instance != this)
        {
            return;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_normalButtonSound, Vector3.zero, 0.85f, 1.15f);
        }

        if (a_obj == m_backBtn.gameObject)
        {
            Hide();
            m_resultsScreenPanel.SetActive(true);
            if (StatsController.Instance)
            {
            	StatsController.Instance.LogFlurryEvent("Navigation - Other Games", "Button", "Back", false);
            }
        }
        else if (a_obj == m_ad1Btn.gameObject)
        {
#if (UNITY_IOS)
			Application.OpenURL(m_ad1URLiOS);
#elif (UNITY_ANDROID)
			Application.OpenURL(m_ad1URLAndroid);
#endif
            if (StatsController.Instance)
            {
            	StatsController.Instance.LogFlurryEvent("Navigation - Other Games", "Button", "Advert 1", false);
            }
        }
        else if (a_obj == m_ad2Btn.gameObject)
		{
#if (UNITY_IOS)
			Application.OpenURL(m_ad2URLiOS);
#elif (UNITY_ANDROID)
			Application.OpenURL(m_ad2URLAndroid);
#endif
            if (StatsController.Instance)
            {
            	StatsController.Instance.LogFlurryEvent("Navigation - Other Games", "Button", "Advert 2", false);
            }
        }
        else if (a_obj == m_ad3Btn.gameObject)
		{
#if (UNITY_IOS)
			Application.OpenURL(m_ad3URLiOS);
#elif (UNITY_ANDROID)
			Application.OpenURL(m_ad3URLAndroid);
#endif
            if (StatsController.Instance)
            {
            	StatsController.Instance.LogFlurryEvent("Navigation - Other Games", "Button", "Advert 3", false);
            }
        }
    }
}
