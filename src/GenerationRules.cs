/*
 * Supplies mission generation with distance bands per difficulty and with randomized reward
 * amounts. GetDifficulty maps a distance to a difficulty. Distance maps a difficulty back to its
 * upper bound, which MissionGenerator passes on as the exclusive maximum when it filters end
 * locations. GetRandomMoneyReward and GetRandomXPReward draw a percentage from GetRewardPercentage
 * and scale it by a maximum, and all of these calculations read the DEFAULT_ constants. The
 * threshold, percentage and money-max fields are written only by the setters and UseDefault
 * methods, and are read only through the properties.
 */
using UnityEngine;
using WelbeVel.Missions.Api;


public class GenerationRules
{	
	#region Fields

	/// <summary>
	/// Distance upper bounds, in the same unit as Vector3.Distance between location positions in
	/// MissionGenerator. Easy and Normal are also the band edges in GetDifficulty, while Hard is
	/// compared only as the Hard maximum returned by Distance.
	/// </summary>
	public const float DEFAULT_DISTANCE_EASY_THRESHOLD = 9000f;
	public const float DEFAULT_DISTANCE_NORMAL_THRESHOLD = 18000f;
	public const float DEFAULT_DISTANCE_HARD_THRESHOLD = 100000f;

	/// <summary>
	/// Each percentage is an exclusive upper bound in GetRewardPercentage, and the tier below's
	/// value is the next tier's inclusive lower bound.
	/// </summary>
	public const int DEFAULT_REWARD_EASY_PERCENTAGE = 25;
	public const int DEFAULT_REWARD_NORMAL_PERCENTAGE = 60;
	public const int DEFAULT_REWARD_HARD_PERCENTAGE = 100;
	/// <summary>
	/// Maximum amounts that a drawn percentage is scaled against; with an XP maximum of 0,
	/// GetRandomXPReward returns 0 for every difficulty.
	/// </summary>
	public const int DEFAULT_REWARD_MONEY_MAX = 10000;
	public const int DEFAULT_REWARD_XP_MAX = 0;


	/// <summary>
	/// This and the fields below, apart from _allowedRewardTypes, stay at 0 until a setter or
	/// UseDefault method runs, since the constructor sets only the reward types.
	/// </summary>
	private float _distanceEasyThreshold;

	private float _distanceNormalThreshold;

	private float _distanceHardThreshold;

	private int _rewardEasyPercentage;

	private int _rewardNormalPercentage;

	private int _rewardHardPercentage;

	private int _rewardMoneyMax;

	private int _rewardXpMax;

	private AllowedRewardTypes _allowedRewardTypes;
	#endregion
	
	#region Constructors

	public GenerationRules(AllowedRewardTypes allowedRewardTypes)
	{
		this._allowedRewardTypes = allowedRewardTypes;
	}
	#endregion

	#region Properties

	public float DistanceEasyThreshold
	{
		get {
			return this._distanceEasyThreshold;
		}
	}

	public float DistanceNormalThreshold
	{
		get {
			return this._distanceNormalThreshold;
		}
	}

	public float DistanceHardThreshold
	{
		get {
			return this._distanceHardThreshold;
		}
	}

	public int RewardEasyPercentage {
		get {
			return this._rewardEasyPercentage;
		}
	}

	public int RewardNormalPercentage {
		get {
			return this._rewardNormalPercentage;
		}
	}

	public int RewardHardPercentage {
		get {
			return this._rewardHardPercentage;
		}
	}
	public int RewardMoneyMax {
		get {
			return this._rewardMoneyMax;
		}
	}
	#endregion

	#region Methods
	public AllowedRewardTypes GetAllowedRewardTypes()
	{
		return this._allowedRewardTypes;
	}

	public int GetRandomMoneyReward(MissionDifficulty difficulty)
	{
		// Example: Normal draws 40, so money = 40 / 100 * 10000 = 4000, and the int cast drops any
		// fraction; a difficulty outside the three cases gives 0.
		float percentage = GetRewardPercentage(difficulty);
		float money = (percentage / 100) * DEFAULT_REWARD_MONEY_MAX;

		return (int)money;
	}

	public int GetRandomXPReward(MissionDifficulty difficulty)
	{
		float percentage = GetRewardPercentage(difficulty);
		float xp = (percentage / 100) * DEFAULT_REWARD_XP_MAX;

		return (int)xp;
	}

	public float GetRewardPercentage(MissionDifficulty difficulty)
	{
		float percentageResult = 0;

		int ticks = (int)System.DateTime.Now.Ticks;
		var randomizer = new System.Random(ticks);

		// Random.Next(min, max) excludes max, so Easy draws 1–24, Normal 25–59 and Hard 60–99; any
		// other difficulty leaves the result at 0.
		switch (difficulty) {
			case MissionDifficulty.Easy:
				percentageResult = randomizer.Next(1, DEFAULT_REWARD_EASY_PERCENTAGE);
				break;
			case MissionDifficulty.Normal:
				percentageResult = randomizer.Next(DEFAULT_REWARD_EASY_PERCENTAGE, DEFAULT_REWARD_NORMAL_PERCENTAGE);
				break;
			case MissionDifficulty.Hard:
				percentageResult = randomizer.Next(DEFAULT_REWARD_NORMAL_PERCENTAGE, DEFAULT_REWARD_HARD_PERCENTAGE);
				break;
			default:
				break;
		}


		return percentageResult;
	}

	/// <summary>
	/// The bands are [0, 9000) Easy, [9000, 18000) Normal and 18000 and above Hard, so each
	/// difficulty's maximum is the one Distance() gives. These are compared with the constants, so
	/// the values set through the setters are not used here.
	/// </summary>
	public MissionDifficulty GetDifficulty(float distance)
	{
		// Any distance below 9000, including a negative one, stays Easy, and the two checks below
		// never both succeed.
		MissionDifficulty difficultyResult = MissionDifficulty.Easy;

		if (distance >= DEFAULT_DISTANCE_EASY_THRESHOLD && distance < DEFAULT_DISTANCE_NORMAL_THRESHOLD)
		{
			difficultyResult = MissionDifficulty.Normal;
		}

		if (distance >= DEFAULT_DISTANCE_NORMAL_THRESHOLD)
		{
			difficultyResult = MissionDifficulty.Hard;
		}

		return difficultyResult;
	}

	/// <summary>
	/// Returns 9000, 18000 or 100000, and 0 for any other value; MissionGenerator keeps an end
	/// location only if its distance is below this, so a 0 here leaves none.
	/// </summary>
	public float Distance(MissionDifficulty difficulty)
	{
		float maxDistance = 0f;
		switch (difficulty) {
			case MissionDifficulty.Easy:
				maxDistance = DEFAULT_DISTANCE_EASY_THRESHOLD;
				break;
			case MissionDifficulty.Normal:
				maxDistance = DEFAULT_DISTANCE_NORMAL_THRESHOLD;
				break;
			case MissionDifficulty.Hard:
				maxDistance = DEFAULT_DISTANCE_HARD_THRESHOLD;
				break;
			default:
				break;
		}
		return maxDistance;
	}

	#region Setters
	/// <summary>
	/// Each UseDefault method writes the matching constant through the setters, so the properties
	/// then report the defaults.
	/// </summary>
	public void UseDefaultDistance()
	{
		SetDistanceThresholds(DEFAULT_DISTANCE_EASY_THRESHOLD, DEFAULT_DISTANCE_NORMAL_THRESHOLD, DEFAULT_DISTANCE_HARD_THRESHOLD);
	}

	public void UseDefaultEasyDistance()
	{
		SetEasyDistanceThreshold(DEFAULT_DISTANCE_EASY_THRESHOLD);
	}

	public void UseDefaultNormalDistance()
	{
		SetNormalDistanceThreshold(DEFAULT_DISTANCE_NORMAL_THRESHOLD);
	}

	public void UseDefaultHardDistance()
	{
		SetHardDistanceThreshold(DEFAULT_DISTANCE_HARD_THRESHOLD);
	}

	public void UseDefaultMoneyRewards()
	{
		SetMoneyRewards(DEFAULT_REWARD_EASY_PERCENTAGE, DEFAULT_REWARD_NORMAL_PERCENTAGE, DEFAULT_REWARD_HARD_PERCENTAGE, DEFAULT_REWARD_MONEY_MAX);
	}

	public void UseDefaultEasyReward()
	{
		SetEasyMoneyPercentage(DEFAULT_REWARD_EASY_PERCENTAGE);
	}
	public void UseDefaultNormalReward()
	{
		SetNormalMoneyPercentage(DEFAULT_REWARD_NORMAL_PERCENTAGE);
	}
	public void UseDefaultHardReward()
	{
		SetHardMoneyPercentage(DEFAULT_REWARD_HARD_PERCENTAGE);
	}

	public void UseDefaultMoneyMax()
	{
		SetMaxMoney(DEFAULT_REWARD_MONEY_MAX);
	}


	/// <summary>
	/// Sets the three thresholds in order; neither this nor the single setters check that easy &lt;
	/// normal &lt; hard.
	/// </summary>
	public void SetDistanceThresholds(float easy, float normal, float hard)
	{
		SetEasyDistanceThreshold(easy);
		SetNormalDistanceThreshold(normal);
		SetHardDistanceThreshold(hard);
	}

	public void SetEasyDistanceThreshold(float easy)
	{
		this._distanceEasyThreshold = easy;
	}

	public void SetNormalDistanceThreshold(float normal)
	{
		this._distanceNormalThreshold = normal;
	}

	public void SetHardDistanceThreshold(float hard)
	{
		this._distanceHardThreshold = hard;
	}

	/// <summary>
	/// Writes the three percentages and the maximum without range checks, and they are read back
	/// only through the properties.
	/// </summary>
	public void SetMoneyRewards(int easyPercentage, int normalPercentage, int hardPercentage, int max)
	{
		SetEasyMoneyPercentage(easyPercentage);
		SetNormalMoneyPercentage(normalPercentage);
		SetHardMoneyPercentage(hardPercentage);
		SetMaxMoney(max);
	}

	public void SetEasyMoneyPercentage(int easyPercentage)
	{
		this._rewardEasyPercentage = easyPercentage;
	}

	public void SetNormalMoneyPercentage(int normalPercentage)
	{
		this._rewardNormalPercentage = normalPercentage;
	}

	public void SetHardMoneyPercentage(int hardPercentage)
	{
		this._rewardHardPercentage = hardPercentage;
	}

	public void SetMaxMoney(int max)
	{
		this._rewardMoneyMax = max;
	}
	#endregion
	#endregion


	/// <summary>
	/// XP is bit 0 (1), Money is bit 1 (2) and XpAndMoney is their union (3), so the values combine
	/// with | and test with &amp;.
	/// </summary>
	[System.FlagsAttribute]
	public enum AllowedRewardTypes
	{
		None = 0,
		XP = 1 << 0,
		Money = 1 << 1,
		XpAndMoney = XP | Money
	}
}
