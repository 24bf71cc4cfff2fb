using UnityEngine;
using System.Collections;
using System.Xml;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// In-game ads for unity.
/// to use, please create a canvas with a UI Image.
/// Add this script to the canvas, and place everything neatly in the canvas.
/// Add the UI image to the coresponding script area.
/// please use a preview system with possibility to delete when in production.
/// </summary>
public class vg_interstitialingame : MonoBehaviour
{
    /// <summary>
    /// The ad server is queried with vg_interstitial.GBundleId directly, never with this field.
    /// </summary>
    private string BundleId;
	private string BundleIdIos;
	[HideInInspector]
	public string UnityId;
	[HideInInspector]
	public string UnityIdIos;
	[HideInInspector]
	public string FBAdCode;

	private Texture2D bannerimg;
	public Image instImage; //the ad image
	public GameObject instcanvas; //the canvas
	
	string blink; //if clicked the ad link
	string spotid; //ad spot id
	string adid; //ad id
	
	public static string houseadslink; //ad server
	public static string houseadslinkbanner;
	
	public static string[] addcomarray; //dyna ads
	public static int adcounter = 0;
	
	void Awake()
	{
		houseadslink = "http://adserver.example";
		houseadslinkbanner = "http://adserver.example";
        BundleId = vg_interstitial.GBundleId;
    }
	
	void SetInit()
	{}
	
	void OnHideUnity(bool isGameShown) 
	{
        if (isGameShown)
		{}
        else
		{}
	}
	
	// Use this for initialization
	void Start ()
	{
		// The ad object survives scene loads, so its download and report coroutines are not cut
		// off by a scene change.
		DontDestroyOnLoad(gameObject);
		// Unix time in whole seconds, the same unit as the stored next-show time it is compared
		// with.
		var d = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		int unixTimestamp = (int)(System.DateTime.UtcNow - d).TotalSeconds;
		
		if(Screen.orientation == ScreenOrientation.Landscape)
		{
			instImage.rectTransform.sizeDelta = new Vector2(983.04f, 737.28f);
			instcanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1024, 768);	
		}
		else
		{
			instImage.rectTransform.sizeDelta = new Vector2(737.28f, 983.04f);
			instcanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(768, 1024);	
		}
		
		
		instcanvas.SetActive(false);
		// The ad loads when the flag is 1 or the stored next-show time has passed, and the flag is
		// cleared; otherwise the flag is set, so only the next Start loads regardless.
		if(PlayerPrefs.GetInt("vginstsecondtimepromo") == 1  || unixTimestamp > PlayerPrefs.GetInt("vginstshowtimeoutpromo"))
		{
			PlayerPrefs.SetInt("vginstsecondtimepromo",0);
			StartCoroutine(loadbanner(0));
		}else{
			PlayerPrefs.SetInt("vginstsecondtimepromo",1);
		}
	}
	
	public void clicked() //if clicked
	{
		print("click");
		StartCoroutine(makeclick());
	}
	public void closenow() //close
	{
		// loadbanner sets timeScale to 0 while the ad is visible. It is restored first because
		// WaitForSeconds counts scaled time and would never finish at 0.
		Time.timeScale = 1;
		StartCoroutine(removenowdelay());

	}
	
	IEnumerator removenowdelay()
	{
		yield return new WaitForSeconds(0.05f);
		instcanvas.SetActive(false);
		Destroy(gameObject);
	}
	
	IEnumerator makeclick()
	{
		WWW www = new WWW(houseadslink + "/loadbanneringame.php?clicked=1&spotid="+spotid+"&adid="+adid+"&bid="+vg_interstitial.GBundleId+"&deviceid="+SystemInfo.deviceUniqueIdentifier);
		yield return www;
		Debug.Log("click command " + blink);
		// A link of the form "IAP:<id>" names an in-app product; any other link is only logged.
		string[] linkParts = blink.Split(':');
		
		if(linkParts[0] == "IAP")
		{
			Debug.Log("show inapp -> " + linkParts[1]);
		}
		closenow();
	}
	
	IEnumerator impressionok()
	{
		WWW www = new WWW(houseadslink + "/loadbanneringame.php?impressieok=1&spotid="+spotid+"&adid="+adid+"&bid="+vg_interstitial.GBundleId+"&deviceid="+SystemInfo.deviceUniqueIdentifier);
		yield return www;
	}
	
	public IEnumerator loadbanner(int start = 0)
	{
		Debug.Log(houseadslink + "/loadbanneringame.php?load="+start+"&bid="+vg_interstitial.GBundleId+"&deviceid="+SystemInfo.deviceUniqueIdentifier);
		WWW www = new WWW(houseadslink + "/loadbanneringame.php?load="+start+"&bid="+vg_interstitial.GBundleId+"&deviceid="+SystemInfo.deviceUniqueIdentifier);
		yield return www;
		
		XmlDocument doc = new XmlDocument();
		// With no resolver, the server response cannot pull in external entities or DTDs.
		doc.XmlResolver = null;
		doc.LoadXml(www.text);
		// The response's root element must be named "banner"; its child elements are read by name
		// below.
		XmlNodeList bannerinfo = doc.SelectNodes("banner");
		
		// "zero" means there is no ad to show, so nothing is displayed and the stored next-show
		// time is left as it is.
		if(bannerinfo[0].SelectSingleNode("packed").InnerText == "zero")
		{
			//no active ad / not a new one
		}else{
			
			
			System.Uri imageUri;
			// Only absolute http or https image URLs are loaded. Anything else ends the routine
			// without showing the ad or reporting an impression.
			if(!System.Uri.TryCreate(bannerinfo[0].SelectSingleNode("image").InnerText, System.UriKind.Absolute, out imageUri)
				|| (imageUri.Scheme != System.Uri.UriSchemeHttp && imageUri.Scheme != System.Uri.UriSchemeHttps))
			{
				yield break;
			}
			
			WWW wwwimg = new WWW(imageUri.AbsoluteUri); //loadfull
			// 300x250 is only a starting size; LoadImageIntoTexture resizes the texture to the
			// downloaded image.
			bannerimg = new Texture2D(300, 250,TextureFormat.RGB24,false);
			yield return wwwimg;
			wwwimg.LoadImageIntoTexture(bannerimg);
			
			Sprite imagespr = Sprite.Create(bannerimg,new Rect( 0, 0, bannerimg.width, bannerimg.height), new Vector2(0.5f,0.5f));
			instImage.sprite = imagespr;
			instcanvas.SetActive(true);
			// The game is paused while the ad is on screen; closenow sets timeScale back to 1.
			Time.timeScale = 0;
			spotid = bannerinfo[0].SelectSingleNode("spotid").InnerText;
			adid = bannerinfo[0].SelectSingleNode("adid").InnerText;
			blink = bannerinfo[0].SelectSingleNode("link").InnerText;
			
			System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

			int showtimeout;
			// A missing number or one that is not a number counts as 0 minutes, so another ad may
			// load on the next start.
			if(!int.TryParse(bannerinfo[0].SelectSingleNode("showtimeout").InnerText, out showtimeout))
			{
				showtimeout = 0;
			}
			// showtimeout is in minutes. Example: cur_time 1000 and showtimeout 30 give 1000 +
			// 1800 = 2800. The long math keeps a large value from wrapping.
			long nextshow = (long)cur_time + (long)showtimeout * 60L;
			// Clamped because PlayerPrefs only stores an int.
			if(nextshow > int.MaxValue) nextshow = int.MaxValue;
			if(nextshow < int.MinValue) nextshow = int.MinValue;

			PlayerPrefs.SetInt("vginstshowtimeoutpromo",(int)nextshow);
			
			
			// The impression is reported only after the image is shown and the game is paused.
			StartCoroutine(impressionok());
		}
	}
}
