/*
 * Builds Android store links from the app's bundle identifier. RateUs opens the app's own page,
 * and FreeGamesBtn opens a publisher search whose name is chosen by the identifier's first 15
 * characters.
 */
using UnityEngine;


public class URLButton : MonoBehaviour
{

    string bundle;
    string companyName;
    void Awake()
    {
        bundle = Application.bundleIdentifier;
        SetCompanyName();
    }

    void SetCompanyName()
    {
        // An identifier shorter than 15 characters throws here; an unmatched prefix leaves
        // companyName unchanged, null at first, so the search gets no publisher.
        switch (bundle.Substring(0, 15))
        {
            case "com.alphasoftco":
                companyName = "Alpha+Soft+Co";
                break;
            case "com.bravosoftco":
                companyName = "Bravo+Soft+Co";
                break;
            case "com.deltasoftco":
                companyName = "Delta+Soft+Co";
                break;
            case "com.omegasoftco":
                companyName = "Omega+Soft+Co";
                break;
            case "com.sigmasoftco":
                companyName = "Sigma+Soft+Co";
                break;
            default:
                break;
        }
    }

    public void FreeGamesBtn()
    {

        SetCompanyName();
        if (Debug.isDebugBuild)
        {
            Debug.Log(companyName);
        }
        Application.OpenURL("market://search?q=pub:" + companyName);
    }

    public void RateUs()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(bundle);
        }
        Application.OpenURL("market://details?id=" + bundle);
    }
}
