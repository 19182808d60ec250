using UnityEngine;
using Prime31;

public class RemoveAdBtn : MonoBehaviour
{
    public GameObject m_btn;

    void Start()
    {
        if (AdCompanyController.Instance && AdCompanyController.Instance.AreAdsRemoved())
        {
            Kill();
        }

        if (m_btn)
        {
            UIEventListener.Get(m_btn).onClick += OnClick;
        }
    }

    void OnDestroy()
    {
        if (m_btn)
        {
            UIEventListener.Get(m_btn).onClick -= OnClick;
        }
    }

    void OnClick(GameObject a_obj)
    {
        if (a_obj == m_btn)
        {
#if UNITY_ANDROID
            if (PurchaseController.Instance)
            {
                PurchaseController.Instance.PurchaseProduct(PurchaseController.Instance.m_productIDRemoveAds);
            }
#endif
        }
    }

    public void Kill()
    {
        Destroy(gameObject);
    }
}
