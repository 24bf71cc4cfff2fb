/*
 * Keeps one company's parking spots, three optional trailer spawn objects and a minimap marker.
 * Awake hides the spawn objects and every parking spot. Each difficulty request hides all spots
 * again before returning the first spot with that difficulty, so the caller has to activate it.
 * The trailer spawns can also be handed out together as a list.
 */
using System.Collections.Generic;
using UnityEngine;

///<summary>
///This class contains all data a company would have.
///Zoals the locatie van de parkingspot.
///</summary>
public class CompanyInfo : MonoBehaviour
{
	[Header ("City unique ID")]
	public int id;
	[Header ("Parkingspots")]
	public ParkingSpot[] parkingSpots;
	[Space]
	public TrailerSpawns trailerSpawns;
	[Header ("Minimap marker")]
	public Transform marker;

	[System.Serializable]
	public class TrailerSpawns
	{
		public GameObject spawnOne;
		public GameObject spawnTwo;
		public GameObject spawnThree;
	}

	void Awake ()
	{
		if (trailerSpawns.spawnOne != null) {
			trailerSpawns.spawnOne.SetActive (false);
		}
		if (trailerSpawns.spawnTwo != null) {
			trailerSpawns.spawnTwo.SetActive (false);
		}
		if (trailerSpawns.spawnThree != null) {
			trailerSpawns.spawnThree.SetActive (false);
		}
		ResetParkingSpots();
	}

	public void ResetParkingSpots()
	{
		for (int i = 0; i < parkingSpots.Length; i++) {
			parkingSpots [i].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Returns null when no spot has the difficulty; a spot that is found is still inactive because
	/// of the reset above.
	/// </summary>
	public ParkingSpot GetParkingspot (ParkingMissionDifficulty difficulty)
	{
		ResetParkingSpots();

		for (int i = 0; i < parkingSpots.Length; i++) {
			Debug.Log (parkingSpots [i].difficulty + " <---> " + difficulty);
			if (parkingSpots [i].difficulty == difficulty) {
				Debug.Log ("return this one! " + difficulty);
				return parkingSpots [i];
			}
		}
		Debug.LogError ("Nothing could be found for difficuly: " + difficulty);
		return null;	
	}

	/// <summary>
	/// The list always has three entries in a fixed order, and an unassigned spawn goes in as null
	/// because nothing checks it.
	/// </summary>
	public List<GameObject> ReturnAllMarkers ()
	{
		List<GameObject> tempMarkers = new List<GameObject> ();
		tempMarkers.Add(trailerSpawns.spawnOne );
		tempMarkers.Add(trailerSpawns.spawnTwo);
		tempMarkers.Add(trailerSpawns.spawnThree);
		return tempMarkers;
	}
}
