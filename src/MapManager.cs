/*
 * Decides what the map window shows: FindType picks SelectBase when no headquarters location is
 * set and WorkProgress otherwise, and MapContent acts on that choice. SelectBase reveals the
 * inspector's place-headquarters button. WorkProgress starts a coroutine that refreshes each
 * running job's progress every two seconds while the window stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static MapManager instance;

    public CityInspector mapInspector;
    public StandardWindow myWindow;
	public MapType myMap;

    // Use this for initialization
        #region Singleton
    void Awake()
    {
        Init();
    }

    void Init ()
    {
        if(instance != null)
        {
            return;
        }
        instance = this;
    }
    #endregion

    public void FindType()
    {
        if(EmpireManager.instance.HeadquarterLocation == null)
        {
            myMap = MapType.SelectBase;
        }
		else
		{
			myMap = MapType.WorkProgress;
		}
		MapContent();

          

    }

	void MapContent()
	{
		switch(myMap)
		{
			case MapType.BaseMap:
				break;
			case MapType.SelectBase:
               mapInspector.PlaceEmpireBtn.gameObject.SetActive(true);
				break;
			case MapType.WorldMap: break;
			case MapType.WorkProgress:
				StartCoroutine("ShowWorkprogress");
				break;
			default: break;
		}
	}

	public void DeSelectTruck(){

    List<JobFunctions> executions = JobManager.instance.jobExecutions;


    foreach(JobFunctions job in executions){
      job.HighlightProgress(false);
    }
  }

	public IEnumerator ShowWorkprogress(){
	    // WaitForSeconds runs on scaled time, so the refresh stops while timeScale is 0, and the
	    // loop ends once the window is inactive.
	    while(myWindow.gameObject.activeSelf){
        List<JobFunctions> executions = JobManager.instance.jobExecutions;
        if(Application.isEditor){
          Debug.Log("updating Positions");
        }
        foreach(JobFunctions job in executions){
          job.ShowJobProgress();
        }
          yield return new WaitForSeconds(2);

      }
      yield return null;
  	}
	
}
