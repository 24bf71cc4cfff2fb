/*
 * Shows rewarded video ads and runs the caller's callback only when the video finishes. A failure
 * opens an error popup through whichever manager exists in the scene. A skipped video does
 * nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdHandler : MonoBehaviour 
{
	public static VideoAdHandler instance;

	System.Action callBack;

	void OnEnable()
    {
        if (instance != null)
            return;

        instance = this;
	}
	
	void Start ()
	{
		
	}

    public void ShowAdvertisement(System.Action cb)
    {
        // Only one callback is stored, so a new request replaces any pending one.
        callBack = cb;
        var options = new ShowOptions{ resultCallback = OnVideoCompleted };
        Advertisement.Show ("rewardedVideo", options);
    }

	void OnVideoCompleted(ShowResult result)
	{

		switch (result) {
		case ShowResult.Failed:
				if (MenuManager.instance != null)
				{
					MenuManager.instance.OpenVideoError();
				}
				else if (GameManager.instance != null)
				{
					GameManager.instance.OpenVideoError();
				}
			
			break;
		case ShowResult.Skipped:
			
			break;
		case ShowResult.Finished:
			callBack();
			break;
		default:

			break;
		}

	}

}
