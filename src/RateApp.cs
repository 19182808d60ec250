/*
 * Shows a rate-this-app panel with two buttons, and records in encrypted player prefs whether the
 * player chose to rate. IsRateApp also counts calls in a stored counter, and Hide reloads the
 * current scene instead of deactivating the panel.
 */
using UnityEngine;
using System.Collections;

public class RateApp : MonoBehaviour
{
    //Start Singleton code
    static public RateApp Instance { get; set; }
    //End Singleton code

    public GameObject m_btnURL;
    public GameObject m_btnNo;

    public string m_iOSRatingURL = string.Empty;
    public string m_androidRatingURL = string.Empty;

    public int m_numOfGamesTillShow = 4;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        // The panel starts hidden until Show activates it.
        gameObject.SetActive(false);
    }

    void Start()
    {
        if (Instance != this)
            return;

        if (m_btnURL)
        {
            // Both buttons share OnClick, which tells them apart by the clicked object.
            UIEventListener.Get(m_btnURL.gameObject).onClick += OnClick;
        }
        if (m_btnNo)
        {
            UIEventListener.Get(m_btnNo.gameObject).onClick += OnClick;
        }
    }

    void OnClick(GameObject a_obj)
    {
        if (Instance != this)
            return;

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_normalButtonSound, Vector3.zero, 0.85f, 1.15f);
        }

        if (a_obj == m_btnURL.gameObject)
        {
            SetRateApp(true);

            // Only the Android rating URL is opened.
            Application.OpenURL(m_androidRatingURL);

            // Waits one second before reloading the scene.
            StartCoroutine(ProcessHide());
        }
        else if (a_obj == m_btnNo.gameObject)
        {
            Hide();
        }
    }

    void SetRateApp(bool a_used)
    {
        if (Instance != this)
            return;

        // The flag is saved as lowercase text, and IsRateApp reads it back with bool.Parse.
        EncryptedPlayerPrefs.SetString("rate-app", a_used.ToString().ToLower());
    }

    public bool IsRateApp()
    {
        if (Instance != this)
            return false;

        // If the player has not rated, each call increments the count and returns true while it is
        // below m_numOfGamesTillShow. With 4, calls one to four return true, the fifth resets the
        // count to 0 and returns false, and the cycle then repeats.
        bool a_rateApp = bool.Parse(EncryptedPlayerPrefs.GetString("rate-app", false.ToString().ToLower()));
        if (!a_rateApp)
        {
            int a_count = EncryptedPlayerPrefs.GetInt("rate-app-count", 0);
            if (a_count < m_numOfGamesTillShow)
            {
                a_count += 1;
                EncryptedPlayerPrefs.SetInt("rate-app-count", a_count);

                return true;
            }
            else
            {
                EncryptedPlayerPrefs.SetInt("rate-app-count", 0);
            }
        }

        return a_rateApp;
    }

    public void Show()
    {
        if (ResultsScreen.Instance)
        {
            ResultsScreen.Instance.Hide();
        }

        gameObject.SetActive(true);
    }

    void Hide()
    {
        if (ConstantObj.Instance)
        {
            // Hiding reloads the active scene, which also clears this panel.
            ConstantObj.Instance.LoadScene(Application.loadedLevelName);
        }
    }

    IEnumerator ProcessHide()
    {
        yield return new WaitForSeconds(1.0f);
        Hide();
    }

}
