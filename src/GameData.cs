/*
 * Holds the shared run state of the game in one scene object reached through the static instance:
 * game mode, route blocks, trailer and mission, clock, driving inputs, and fuel and health. Other
 * code writes through the Update methods, which store the value and, for time, speed, gear, fuel,
 * trailer and health, also tell InterfaceManager to refresh. The Get methods only read the fields
 * back. Tutorial completion and per-id cat rewards live in PlayerPrefs rather than in fields, so
 * they persist between sessions.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoBehaviour {

	public enum GameState
	{
		Realistic,
		Arcade,
		FreeRide
	}

	public const string Tutorial_Save_key = "Tutorial_Save_key";
	public const string Cat_Reward_Key = "CatReward";

	public static GameData instance;

	public GameState gameState;
	public bool GameStarted;
	public bool IsTutorial;
	public RoadBlock curBlock;
	
	public int Hour;
	public int Minute;
	
	public float SteerInput;
	/// <summary>
	/// Energy, Fuel and Health start at -1; Fuel and Health are replaced through UpdateFuel and
	/// UpdateHealth.
	/// </summary>
	public float Energy = -1;
	public float Speed;
	public float RPM;
	public float RawRPM;
	public float Throttle;
	public float Brake;
	public int Gear;
	public float Fuel = -1;
	public float MaxEnergy;
	public float MaxFuel;
	public float Health = -1;
	public float MaxHealth;

	public List<MissionManager.Mission> GeneratedMissions = new List<MissionManager.Mission>();
	public List<MissionManager.Mission> GeneratedDailyMissions = new List<MissionManager.Mission>();

    
	public RoadBlock startBlock;
	public RoadBlock endBlock;

	public Player curPlayer;
	public Trailer curTrailer;
	public MissionManager.Mission curMission;

	public MissionManager.Mission ChristmasMission;

	public Location LastLocation;
	public Location BaseLocation;

	public int CurrentMissionID;
	public bool IsMissionActive;

    void OnEnable()
    {
        // The first enabled instance is kept; a later one returns here and leaves instance
        // pointing at the first, but it is not destroyed.
        if (instance != null)
            return;
        instance = this;
    }

	public bool IsTutorialCompleted
	{
		// Any stored value other than 0 counts as completed; the setter writes only 0 or 1.
		get{return PlayerPrefs.GetInt(Tutorial_Save_key, 0) == 0 ? false : true;}
		set{PlayerPrefs.SetInt(Tutorial_Save_key, value == false ? 0 : 1);}
	}

	public bool GetCatReward(int id)
	{
		// The key is the prefix plus the id, so id 3 reads CatReward3; an id never set reads as
		// false.
		return PlayerPrefs.GetInt(Cat_Reward_Key + id, 0) == 0 ? false : true;
	}

	public void SetCatReward(int id)
	{
		PlayerPrefs.SetInt(Cat_Reward_Key + id, 1);
	}

    [ContextMenu("reset truck")]
    public void ResetTruck()
    {
        // Only the id 0 key is cleared; rewards for other ids stay set.
        PlayerPrefs.SetInt(Cat_Reward_Key+0, 0);
    }

    public void UpdateCurBlock(RoadBlock block)
    {
        curBlock = block;
    }

	public void UpdateTime(int hour, int minute)
	{
		Hour = hour;
		Minute = minute;
		InterfaceManager.instance.TimeChanged();
	}

    #region commands

    public void UpdateSteerInput(float input)
    {
        SteerInput = input;
    }

    public void UpdateSpeed(float input)
    {
        Speed = input;
        InterfaceManager.instance.CheckBeeping();
    }

    public void UpdateRPM(float input)
    {
        RPM = input;
    }

    public void UpdateRawRPM(float input)
    {
        RawRPM = input;
    }

    public void UpdateThrottle(float input)
    {
        Throttle = input;
    }

    public void UpdateBrake(float input)
    {
        Brake = input;
    }

    public void UpdateGear(int input)
    {
        Gear = input;
	if(InterfaceManager.instance != null)
		InterfaceManager.instance.GearChanged();
    }

    #endregion

    #region values
    public float GetSteerInput()
    {
        return SteerInput;
    }

    public float GetSpeed()
    {
        return Speed;
    }

	public float GetSpeedinMiles()
	{
		// Converts kilometres to miles: a Speed of 100 gives about 62.14.
		return Speed*0.6213712f;
	}

    public float GetRPM()
    {
        return RPM;
    }

    public float GetRawRPM()
    {
        return RawRPM;
    }

    public float GetThrottle()
    {
        return Throttle;
    }

    public float GetBrake()
    {
        return Brake;
    }
	#endregion 

    public void UpdateFuel(float fuel)
    {
        Fuel = fuel;
        InterfaceManager.instance.FuelChanged();

		// The check runs on every call, so each update below 0.5, such as 0.4, opens the emergency
		// fuel again.
		if(fuel < 0.5f)
			GameManager.instance.OpenEmergencyFuel();
    }

    public void UpdateMaxFuel(float fuel)
    {
        MaxFuel = fuel;
        InterfaceManager.instance.MaxFuelChanged();
    }

    public void UpdateHealth(float health)
    {
        Health = health;
        InterfaceManager.instance.HealthChanged();
    }

    public void UpdateMaxHealth(float health)
    {
        MaxHealth = health;
        InterfaceManager.instance.MaxHealthChanged();
    }

    public void UpdateGPSBlocks(RoadBlock start, RoadBlock end)
    {

        startBlock = start;
        endBlock = end;

        GPS.instance.SetGPS();
    }

	public void UpdateTrailer(Trailer t)
	{
		curTrailer = t;
        // InterfaceManager is checked before notifying, so the trailer can be set while no
        // interface exists.
        if (InterfaceManager.instance)
            InterfaceManager.instance.TrailerChanged();
	}

	public void UpdateMission(MissionManager.Mission m)
	{
		curMission = m;
	}

	public void UpdateLastLocation(Location l)
	{
		LastLocation = l;
	}


}
