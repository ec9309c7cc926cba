using UnityEngine;

public class URLButton : MonoBehaviour
{

    private string bundle;
    private string companyName;

    void Awake()
    {
        bundle = Application.bundleIdentifier;
    }

    private void SetCompanyName()
    {
        // Searching for a dot from index 4 skips the first dot of a prefix like "com.", so
        // "com.example.game" yields "com.example".
        var key = bundle.Substring(0, bundle.IndexOf('.', 4));
        // If no case matches, companyName keeps its earlier value, which is null before any match.
        switch (key)
        {
            case "com.evrotro":
                {
                    companyName = "Publisher+Alpha";
                    break;
                }

            case "com.sellatia":
                {
                    companyName = "Publisher+Beta";
                    break;
                }
            case "com.zalteza":
                {
                    companyName = "Publisher+Gamma";
                    break;
                }
            
            case "com.renvezo":
                {
                    companyName = "Publisher+Delta";
                    break;
                }
            case "com.bridavan":
                {
                    companyName = "Publisher+Epsilon";
                    break;
                }
        }
    }

    public void FreeGamesBtn()
	{
		SetCompanyName();
        if(Debug.isDebugBuild)
        Debug.Log(companyName);
        Application.OpenURL("market://search?q=pub:"+ companyName);
	}

	public void RateUs()
	{
        if(Debug.isDebugBuild)
		Debug.Log(bundle);
		Application.OpenURL("market://details?id="+bundle);
	}
}
