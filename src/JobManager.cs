/*
 * Manages trucker jobs: offered jobs appear as JobSlot cards in a container whose width follows
 * the card count, and a started job becomes a JobFunctions execution object under TruckerDatabase
 * that runs its EndJob coroutine. Each started job takes the next jobCount value, which is written
 * to both the trucker and the JobData; Load uses that number to link a saved execution back to its
 * trucker. Save writes jobCount and each execution under PlayerPrefs keys ending in the index.
 * Load destroys current executions and rebuilds them from those keys with their truckers, routes
 * and countdowns. GiveThreeJobs keeps a new trucker's assign button off until all three offers
 * have routes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class JobManager : MonoBehaviour {

  #region singleton
  public static JobManager instance;
	private void Awake(){
		Init();
	}
	/// <summary>
	/// The first JobManager to run this becomes instance; later ones leave it as it is.
	/// </summary>
	public void Init() {
		if(instance != null) {
			return;
		}
		instance = this;
	}
  #endregion


  public RectTransform jobContainer;

  public RectTransform MapContainer;
  public Sprite ExecuteImage;
  public Sprite ExecuteActiveImage;

  public GameObject JobPrefab;
  public GameObject JobEndPrefab;
  /// <summary>
  /// Added once to the container width, after the width of all cards.
  /// </summary>
  public float ExtraSpace;

  public List<JobSlot> allJobs = new List<JobSlot>();
  /// <summary>
  /// Running jobs; the position of each in this list is the suffix of its keys in Save.
  /// </summary>
  public List<JobFunctions> jobExecutions = new List<JobFunctions>();


  /// <summary>
  /// Counts up on each StartJob before use, so the first job gets 1; it is stored under JobCount.
  /// </summary>
  public int jobCount;


  public Color selectedColor;


  /// <summary>
  /// Creates a card, widens the container and moves the card to the front, then fills a new JobData
  /// from the slot and the trucker through randomize.
  /// </summary>
  public JobData AddJobSlot(TruckerData newTrucker) {
    GameObject newJob = CreateNewJob();

    JobSlot slot = newJob.GetComponent<JobSlot>();
		allJobs.Add(slot);
    resize();
		newJob.transform.parent = jobContainer.transform;
   // SetAsFirstSibling overrides the SetAsLastSibling in CreateNewJob, so offers added here show
   // first.
   newJob.transform.SetAsFirstSibling();

    JobData info= new JobData();

    info.randomize(slot,newTrucker);
    return info;
  }

  GameObject CreateNewJob() {

    GameObject newJob = Instantiate(JobPrefab,jobContainer.position,Quaternion.identity);


    // Setting parent this way keeps the world scale, so the local scale is set back to 1
    // afterwards to keep the card at prefab size inside a scaled canvas.
    newJob.transform.parent = jobContainer.transform;
    newJob.transform.localScale = new Vector3(1,1,1);
    newJob.transform.SetAsLastSibling();
    return newJob;
  }
	void resize(){
		// Width is card count times the prefab width plus ExtraSpace: 3 cards 200 wide with
		// ExtraSpace 50 give 650; the height stays the same.
		jobContainer.sizeDelta = new Vector2(allJobs.Count * JobPrefab.GetComponent<RectTransform>().sizeDelta.x + ExtraSpace, jobContainer.sizeDelta.y);

	}


	public void StartJob(JobData myJob){

		jobCount ++;

		// The trucker comes from the slot currently selected in EmployeeManager.
		TruckerSlot slot = EmployeeManager.instance.currSelectedSlot;
		TruckerData data = slot.myData;

		// The card is taken out of allJobs before resize, so the new width already leaves it out
		// even though Destroy only finishes at the end of the frame.
		allJobs.Remove(myJob.mySlot);

		Destroy(myJob.mySlot.popUp.gameObject);
		Destroy(myJob.mySlot.gameObject);
		resize();

		// Trucker and job get the same number, which Load matches against the saved truckerID and
		// jobDataID.
		data.onJob = jobCount;

    myJob.onJob = jobCount;

		// The trucker can take no other job and no truck change while this one runs.
		slot.AssignJobRect.GetComponent<UnityEngine.UI.Button>().interactable = false;
		slot.AssignTruckRect.gameObject.SetActive(false);

    // A truckIndex of -1 skips marking a truck unavailable.
    if(data.truckIndex != -1){
      EmployeeManager.instance.SetUnavailable(data.truckIndex);
    }



		EmployeeManager.instance.toMyEmployees();

    GameObject execution = Instantiate(JobEndPrefab, transform.position, Quaternion.identity);

    // SetParent with false keeps the prefab's local position, rotation and scale under the new
    // parent.
    execution.transform.SetParent(TruckerDatabase.instance.transform, false);
    jobExecutions.Add(execution.GetComponent<JobFunctions>());
    // truckerIndex holds the job number from jobCount, not a position in any trucker list.
    execution.GetComponent<JobFunctions>().truckerIndex = jobCount;
    // The coroutine is started by name, which lets one argument, the job, be passed.
    execution.GetComponent<JobFunctions>().StartCoroutine("EndJob",myJob);



		// All shown times are refreshed, then employees and jobs are saved so the new job survives
		// a restart.
		ShowTime();
    EmployeeManager.instance.Save();
    Save();
	}

  public void ShowTime(){
    foreach(JobFunctions job in jobExecutions){
      job.updateTime();
    }
  }



	/// <summary>
	/// Replaces every card: old ones are destroyed and the list cleared, then one card is added per
	/// job in list order, and the width is set with the same formula as resize.
	/// </summary>
	public void ShowTheseJobs(List<JobData> newJobList){

		for(int i = 0;  i<allJobs.Count;  i++){
			Destroy(allJobs[i].gameObject);
		}

		allJobs.Clear();

		for(int i = 0; i < newJobList.Count ;i++){
			GameObject newJob = CreateNewJob();

      JobSlot slot = newJob.GetComponent<JobSlot>();
			allJobs.Add(slot);

			slot.SetValues(newJobList[i]);

		}
		jobContainer.sizeDelta = new Vector2(newJobList.Count * JobPrefab.GetComponent<RectTransform>().sizeDelta.x + ExtraSpace, jobContainer.sizeDelta.y);

	}

	public IEnumerator GiveThreeJobs(TruckerData truckerData){
		truckerData.mySlot.AssignJobRect.GetComponent<UnityEngine.UI.Button>().interactable = false;

    // GIVE TRUCKERS THIER FIRST JOBS
    JobData request1 = AddJobSlot(truckerData);
    truckerData.myCustomJobs.Add(request1);

    JobData request2 = AddJobSlot(truckerData);
    truckerData.myCustomJobs.Add(request2);

    JobData request3 = AddJobSlot(truckerData);
    truckerData.myCustomJobs.Add(request3);

    // WAIT UNTILL ALL CREATED MISSIONS ARE CONFIRMED BY THE NAVIGATION SCRIPT
    while(request1.myRoute == null || request2.myRoute == null || request3.myRoute == null){
      yield return 0;
    }

      truckerData.mySlot.AssignJobRect.GetComponent<UnityEngine.UI.Button>().interactable = true;

		yield return null;
	}
	public void Save(){

    Debug.Log("SAVE");
    Debug.Log(jobCount);
    PlayerPrefs.SetInt("JobCount", jobCount);
    // Load reads only this many indexed sets, so keys left from a larger earlier count are
    // ignored.
    PlayerPrefs.SetInt("ExecutionProgramCount",  jobExecutions.Count);
    for(int i = 0; i< jobExecutions.Count; i++){

      PlayerPrefs.SetInt("startDay" + i, jobExecutions[i].startDay);
      PlayerPrefs.SetInt("startTime" + i, jobExecutions[i].startTime);
      PlayerPrefs.SetInt("endDay" + i, jobExecutions[i].endDay);
      PlayerPrefs.SetInt("endTime" + i, jobExecutions[i].endTime);
      PlayerPrefs.SetInt("truckerID" + i, jobExecutions[i].truckerIndex);
        Debug.Log("Save Trucker Job Index: JobFunctions, Index: " + jobExecutions[i].truckerIndex);


      PlayerPrefs.SetString("Missionname" + i, jobExecutions[i].myJob.missionName);
      PlayerPrefs.SetFloat("myJobDistance" + i, jobExecutions[i].myJob.distanceAmount);
      PlayerPrefs.SetFloat("timeAmount" + i,  jobExecutions[i].myJob.timeAmount);
      PlayerPrefs.SetInt("myJobendTimeAmount" + i, jobExecutions[i].myJob.timeEnd);
      PlayerPrefs.SetInt("jobDataID" + i, jobExecutions[i].myJob.onJob);


      PlayerPrefs.SetString("ALocname" + i, jobExecutions[i].myJob.AlocationName);
      PlayerPrefs.SetString("BLocname" + i, jobExecutions[i].myJob.BlocationName);

      PlayerPrefs.SetInt("myjobRewardXp" + i,jobExecutions[i].myJob.xpAmount);
      PlayerPrefs.SetInt("myjobRewardMoney" + i,jobExecutions[i].myJob.moneyAmount);

			// Cities are stored as positions in CityDatabase.cityDataList, so Load depends on that
			// list keeping its order.
			PlayerPrefs.SetInt("ACityLocIndex" +i,jobExecutions[i].myJob.locA.cityIndex);
			PlayerPrefs.SetInt("BCityLocIndex" +i,jobExecutions[i].myJob.locB.cityIndex);
    }


	}
	public void Load(){

    // With no save both counts are 0 and no execution is built.
    jobCount = PlayerPrefs.GetInt("JobCount", 0);
    int savedJobExecutions = PlayerPrefs.GetInt("ExecutionProgramCount", 0);

    // Existing JobFunctions objects are destroyed first, and dropped from jobExecutions, so
    // loading does not duplicate running jobs.
    JobFunctions[] Toremove = FindObjectsOfType(typeof(JobFunctions)) as JobFunctions[];

    foreach(JobFunctions function in Toremove){
      Destroy(function.gameObject);
    }
    jobExecutions.Clear();

    for(int i = 0; i< savedJobExecutions; i++){

      GameObject execution = Instantiate(JobEndPrefab, transform.position, Quaternion.identity);
      execution.transform.SetParent(TruckerDatabase.instance.transform, false);

      JobFunctions thisExe = execution.GetComponent<JobFunctions>();
      jobExecutions.Add(thisExe);

      thisExe.startDay = PlayerPrefs.GetInt("startDay" + i, 0);
      thisExe.startTime = PlayerPrefs.GetInt("startTime" + i, 0);
      thisExe.endDay = PlayerPrefs.GetInt("endDay" + i, 0);
      thisExe.endTime = PlayerPrefs.GetInt("endTime" + i, 0);
      thisExe.truckerIndex = PlayerPrefs.GetInt("truckerID" + i, 0);
      thisExe.myJob = new JobData();
      // Finds the trucker whose onJob equals the saved job number; if several match, the last one
      // wins.
      foreach(TruckerSlot slot in EmployeeManager.instance.OwnedTruckers){
        if(slot.myData != null && slot.myData.onJob == thisExe.truckerIndex){
          thisExe.myTruckData = slot.myData;
          thisExe.mySlot = slot;
          thisExe.myJob.myTrucker = slot.myData;
          Debug.Log(thisExe);
          Debug.Log(thisExe.myTruckData);
          Debug.Log(thisExe.myTruckData.myTruck);
        }
      }

      // When a key is absent these default strings and zeros are used.
      thisExe.myJob.missionName = PlayerPrefs.GetString("Missionname" + i, "deliver stuff to place");
      thisExe.myJob.distanceAmount = PlayerPrefs.GetFloat("myJobDistance" + i, 0);
      thisExe.myJob.timeAmount = PlayerPrefs.GetFloat("timeAmount" + i, 0);
      thisExe.myJob.timeEnd = PlayerPrefs.GetInt("myJobendTimeAmount" + i, 0);
      thisExe.myJob.onJob = PlayerPrefs.GetInt("jobDataID" + i, 0);


      thisExe.myJob.AlocationName = PlayerPrefs.GetString("ALocname" + i, "location A");
      thisExe.myJob.BlocationName = PlayerPrefs.GetString("BLocname" + i, "location B");

      thisExe.myJob.xpAmount = PlayerPrefs.GetInt("myjobRewardXp" + i, 0);
      thisExe.myJob.moneyAmount = PlayerPrefs.GetInt("myjobRewardMoney" + i, 0);


			int point1Index = PlayerPrefs.GetInt("ACityLocIndex" +i,0);
			int point2Index = PlayerPrefs.GetInt("BCityLocIndex" +i,0);

			// Saved indices must still be in range of cityDataList.
			thisExe.myJob.locA = CityDatabase.instance.cityDataList[point1Index];
			thisExe.myJob.locB = CityDatabase.instance.cityDataList[point2Index];

      // A trucker with no current location is placed at the pickup city, which the route search
      // below starts from.
      if(thisExe.myTruckData.CurrentLocation == null){
        thisExe.myTruckData.CurrentLocation = thisExe.myJob.locA;
      }


			// set Truck to inactive
			foreach(TruckerSlot slot in EmployeeManager.instance.OwnedTruckers){
				Debug.Log(slot.myData.onJob);
				Debug.Log(thisExe.myJob.onJob);
				// This second pass matches on the job's own number and puts the slot back into the
				// state StartJob left it in: truck assignment hidden, job button disabled.
				if( slot.myData.onJob ==  thisExe.myJob.onJob){
					thisExe.myTruckData = slot.myData;
					thisExe.mySlot = slot;
					slot.AssignTruckRect.gameObject.SetActive(false);
					slot.AssignJobRect.GetComponent<UnityEngine.UI.Button>().interactable = false;
				}
			}

			// The route is the one from the trucker's current location that ends at locB's node;
			// the last match wins and none leaves myRoute null.
			for(int j = 0; j < thisExe.myTruckData.CurrentLocation.routes.Count ; j++){
				if(thisExe.myTruckData.CurrentLocation.routes[j].endNode == thisExe.myJob.locB.myNode){
					thisExe.myJob.myRoute = thisExe.myTruckData.CurrentLocation.routes[j];
				}
			}

      if(thisExe.myJob.myRoute == null){
        Debug.LogError("no route");
      }else{
        Debug.Log("Set Avatar");
      	thisExe.SetAvatar();
      }
			thisExe.GetChecked();
			// The countdown runs on the execution: the slot may be hidden at load.
			thisExe.StartCoroutine(thisExe.mySlot.UpdateTimeLeft(thisExe.myJob));

    }

    // Runs once, after every execution is rebuilt.
    EmployeeManager.instance.CheckEmployees();




	}
}
