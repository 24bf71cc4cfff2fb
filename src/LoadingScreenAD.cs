/*
 * Sets the loading screen's ad flag from the stored "overidead" player preference, both on start
 * and on disable. A stored 0, or no stored value, turns ads off, and any other value turns them
 * on.
 */
using UnityEngine;
using SidarLoadingScreen;

public class LoadingScreenAD : MonoBehaviour {

    public LoadingScreen loadingScreen;

    void Start()
    {
        int i = PlayerPrefs.GetInt("overidead", 0);
        if (i == 0)
        {
            loadingScreen.EnableAd = false;
        }else
        {
            loadingScreen.EnableAd = true;
        }
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        int i = PlayerPrefs.GetInt("overidead", 0);
        if (i == 0)
        {
            loadingScreen.EnableAd = false;
        }
        else
        {
            loadingScreen.EnableAd = true;
        }
    }
}
