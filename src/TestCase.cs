/*
 * Editor helper that runs in edit mode and offers two context-menu actions. "Get All Distance"
 * loads a LocationDatabase asset and appends a DistanceInfo for every begin and end location pair
 * to _distances. "Test" splits Input into a word and an integer. While both points are assigned,
 * Update keeps their distance current and OnDrawGizmos draws boxes and a line between them.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeVel.Locations.Api;
using WelbeVel.Locations.Persistence;

[ExecuteInEditMode]
public class TestCase : MonoBehaviour
{
    public string Input;

    public string OutputString;

    public int OutputInt;

    public Transform Point1;

    public Transform Point2;

    public float DistanceBetweenPoint1And2;

    [ContextMenu("Get All Distance")]
	public void GetAllDistance()
	{
		// The path is relative to a Resources folder, and a missing asset simply ends the action.
		LocationDatabase locationDatabase = (LocationDatabase)Resources.Load("Settings/LocationDatabase");

		if (locationDatabase == null)
		{
			return;
		}

		LocationData[] beginLocations = locationDatabase.BeginLocations;
		LocationData[] endLocations = locationDatabase.EndLocations;

		if (beginLocations == null || endLocations == null)
		{
			return;
		}

		// Every begin location pairs with every end location, so 3 begin and 4 end locations add
		// 12 entries; the list is not cleared, so each run appends to earlier results.
		foreach (LocationData from in beginLocations)
		{
			foreach (LocationData to in endLocations)
			{
                DistanceInfo distanceData = new DistanceInfo();

                distanceData.Begin = from.Name;

                distanceData.End = to.Name;

                distanceData.Distance = Vector3.Distance(from.Position, to.Position);

                _distances.Add(distanceData);
			}
		}
	}

    [ContextMenu("Test")]
	public void Test()
    {
        Split(Input);
    }

    private void Split(string input)
    {
        // An Input of "Depot 42" gives OutputString "Depot" and OutputInt 42; fewer than two
        // tokens or a non-numeric second token throws.
        string[] tmp = input.Split(' ');

        OutputString = tmp[0];

        OutputInt = int.Parse(tmp[1]);
    }

    public List<DistanceInfo> _distances = new List<DistanceInfo>();

    private void OnDrawGizmos()
    {
        if (Point1 == null || Point2 == null)
            return;

        Gizmos.color = Color.red;

        Gizmos.DrawWireCube(Point1.position, Vector3.one * 3);

        Gizmos.DrawWireCube(Point2.position, Vector3.one * 3);

        Gizmos.color = Color.yellow;

        Gizmos.DrawLine(Point1.position, Point2.position);
    }

    private void Update()
    {
        if (Point1 == null || Point2 == null)
            return;

        DistanceBetweenPoint1And2 = Vector3.Distance(Point1.position, Point2.position);
    }
}
