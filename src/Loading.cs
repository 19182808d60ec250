using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        // The banner is hidden before the next scene loads.
        if (AdvertBannerController.Instance)
        {
            AdvertBannerController.Instance.HideBanner();
        }

        // Artificial loading
        yield return new WaitForSeconds(1);

        // Load next scene
        if (ConstantObj.Instance)
        {
            ConstantObj.Instance.LoadNextScene();
        }
    }
}
