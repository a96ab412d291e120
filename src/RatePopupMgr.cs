/*
 * Keeps a rating-prompt flag in PlayerPrefs under RateIt and mirrors it into SystemMgr._rateIt at
 * Start. A value of 0 means the popup has not been opened and 1 means it has. The three handlers
 * move panelRatePopup by setting a SpringPosition target: OpenRatePopup sends it to x 0, and the
 * other two send it to x -1500.
 */
using UnityEngine;

public class RatePopupMgr : MonoBehaviour 
{
    public GameObject panelRatePopup;
    private string rateUrl = "market://details?id=com.example.workhardheroii";

	void Start () 
    {
        // Seeding 0 on the first launch means the checks below always find a stored value. Any
        // value other than 0 or 1 leaves _rateIt unchanged.
        if(!PlayerPrefs.HasKey("RateIt"))
        {
            PlayerPrefs.SetInt("RateIt", 0);                        
        }

        if(PlayerPrefs.GetInt("RateIt") == 0)
        {
            SystemMgr._systemMgr._rateIt = false; 
        }

        if(PlayerPrefs.GetInt("RateIt") == 1)
        {
            SystemMgr._systemMgr._rateIt = true;
        }
	}

    void OpenRatePopup()
    {
        panelRatePopup.GetComponent<SpringPosition>().target = new Vector3(1500 * 0.0f, 1500 * 0.0f, 0.0f);
        panelRatePopup.GetComponent<SpringPosition>().enabled = true;
        // The flag is set as soon as the popup opens, so the popup counts as shown whether the
        // player rates or declines.
        SystemMgr._systemMgr._rateIt = true;
        PlayerPrefs.SetInt("RateIt", 1);
    }

    void OpenRatingPage()
    {
        panelRatePopup.GetComponent<SpringPosition>().target = new Vector3(1500 * -1.0f, 1500 * 0.0f, 0.0f);
        panelRatePopup.GetComponent<SpringPosition>().enabled = true;
        
        // On other platforms the handler only moves the panel.
        if(Application.platform == RuntimePlatform.Android)
        {
            AndroidNativeUtility.OpenAppRatingPage(rateUrl);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSNativeUtility.RedirectToAppStoreRatingPage(); 
        }
    }
    void NoThanks()
    {
        panelRatePopup.GetComponent<SpringPosition>().target = new Vector3(1500 * -1.0f, 1500 * 0.0f, 0.0f);
        panelRatePopup.GetComponent<SpringPosition>().enabled = true;
    }	
}
