/*
 * Picks a city and company by matching location strings, then asks that company for a parking spot
 * of the chosen difficulty and activates it. SetCompany has to run before ToggleDifficulty, which
 * stops when no city or company is stored. Trailer highlight lookups match cities by a looser
 * rule: the first one or two words, with spaces removed and lowercased. Spawned trailer markers
 * collect in a shared list. An editor command writes every company's marker position into the
 * world position table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Common;

///<summary>
///Dit is een manager class waarbij een company wordt gekozen.
///Daaruit wordt dan een parkingspot bepaald.
///</summary>
public class CompanyManager : Singleton<CompanyManager>
{

	public CityCompanies[] cities;

	private CityCompanies currentCity;

	private CompanyInfo companyInfo;

	[HideInInspector]
	public ParkingSpot parkingSpot;

	private ParkingMissionDifficulty difficulty;

	public List<GameObject>  allTrailerMarkers = new List<GameObject>();
	[HideInInspector]
	public ParkingSpotScreen parkspotScreen;

	public GameObject trailerMarkers;

	public LocationWorldPositions locWorldPos;

	/// <summary>
	/// Each spawned copy is kept in allTrailerMarkers.
	/// </summary>
	public void SpawnTrailerMarker (Vector3 pos,Quaternion rot )
	{
		GameObject g = Instantiate (trailerMarkers);
		g.transform.position = pos;
		g.transform.rotation = rot;

		allTrailerMarkers.Add (g);
	}

	protected override void Awake ()
	{
		dontDestroyOnLoad = false;
		base.Awake ();
	}



	//geeft een een list van gameobjecten terug die moeten worden ingvuld wqarbij 
	public List<GameObject> ReturnTrailerHighlight (string location, int companyID)
	{
		Debug.Log( location + "  location i get,,,, cities length " + cities.Length );
		// With more than two words, the first two form the city, otherwise only the first, and the
		// last word must parse as an integer or int.Parse throws. "New Town 3" gives "newtown" and
		// "Harbor 2" gives "harbor".
		string[] locationWords = location.Split (' ');
		string cutLoc = locationWords[0];
		int id = 1;
		if (locationWords.Length > 2) {
			cutLoc = locationWords[0] + " " + locationWords[1];
		}
		cutLoc = cutLoc.TrimEnd (' ');
		id = int.Parse(locationWords[locationWords.Length - 1]);
		cutLoc = ReplaceLowerString (cutLoc);
		for (int i = 0; i < cities.Length; i++) {
	
			CityCompanies iCity = cities[i];
			string cutCity = iCity.cityName;

			// City names keep two words whenever there are at least two, so "Old Port Bay"
			// compares as "oldport". When no city matches, null is returned.
			string[] cityWords = cutCity.Split (' ');
			cutCity = cityWords [0];
			if (cityWords.Length > 1) {
				cutCity = cityWords [0] + " " + cityWords [1];
			}
			cutCity = cutCity.Trim (' ');
			cutCity = ReplaceLowerString (cutCity);
			Debug.Log (string.Format ("@@@@@@@@@@@@@@  Location i need: {0} and the location i get {1}", cutLoc, cutCity));
			if (cutCity == cutLoc) {
				Debug.Log(companyID);
				CompanyInfo company = iCity.GetCompany (companyID);
				List<GameObject> markers = company.ReturnAllMarkers();
				return markers;
			}
		}
		return null;
	}

	/// <summary>
	/// Removes every space and lowercases, so "New Town" and "newtown" compare equal.
	/// </summary>
	string ReplaceLowerString (string oldString)
	{
		string returnString = oldString;
		returnString = returnString.Replace (" ", string.Empty);
		returnString = returnString.ToLower ();
		return returnString;
	}

	public List<ParkingSpot> ReturnParkingspot (string location, int companyID)
	{
		List<ParkingSpot> spots = new List<ParkingSpot> ();
		location = ReplaceLowerString (location);
		for (int i = 0; i < cities.Length; i++) {
			CityCompanies iCity = cities [i];
			string cityReplace = ReplaceLowerString (iCity.cityName);
			if (cityReplace == location) {
				CompanyInfo info = iCity.GetCompany (companyID);
			}
		}

		return spots;
	}

	/// <summary>
	/// Unlike the highlight lookup, this compares whole names case-insensitively and keeps the
	/// spaces. When nothing matches, the previously stored city and company stay set.
	/// </summary>
	public void SetCompany (string location, int id)
	{
		foreach (CityCompanies iCity in cities) {
			Debug.Log (location + " <---> " + iCity.cityName);
			string lowerLocation = location.ToLower ();
			string lowerCity = iCity.cityName.ToLower ();
			if (lowerLocation == lowerCity) {
				currentCity = iCity;
				companyInfo = currentCity.GetCompany (id);
				Debug.Log ("FOUND!:  " + location + " <loc  comp>" + iCity.cityName);
				return;
			}
		}
	}

	/// <summary>
	/// Stores the difficulty, then fetches and activates the matching spot. It then tells the
	/// mission mediation through parkspotScreen, which must already be assigned.
	/// </summary>
	public void ToggleDifficulty (ParkingMissionDifficulty difficulty)
	{
		if (currentCity == null || companyInfo == null) {
			Debug.LogError ("SOMETHING IS NULL");
			return;
		}
		Debug.LogError ("ok");
		this.difficulty = difficulty;
		parkingSpot = companyInfo.GetParkingspot (difficulty);
		parkingSpot.gameObject.SetActive (true);
		parkingSpot.SetDifficulty (difficulty);
		parkingSpot.difficulty = difficulty;
		parkspotScreen.missionMediation.SetParkSpot ();
	}

	/// <summary>
	/// Runs from the component's context menu. Keys are the city name, a space and the company id,
	/// such as "Harbor 2", which is the form ReturnTrailerHighlight parses.
	/// </summary>
	[ContextMenu ("Get positions")]
	public void GetCompanyPositions ()
	{
		foreach (CityCompanies cityComp in cities) {
			CompanyInfo[] infos = cityComp.ReturnCompanies ();
			foreach (CompanyInfo info in infos) {
				locWorldPos.AddCompany (cityComp.cityName + " " + info.id, info.marker.transform.position);
			}

		}

	}

}
