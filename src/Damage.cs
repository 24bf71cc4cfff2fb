using UnityEngine;

public class Damage : MonoBehaviour {

	public void OnCollisionEnter(Collision col)//PUT COLLIDER ON TRUCK AND TRAILER
	{
		//liczona jest sila uderzenia i na tej podstawie zadawane szkody
		if(!GameData.instance.curTrailer)
		{ return; }

        if (GameData.instance.IsTutorial)
            return;

		// Damage applies only in Realistic jobs, or Arcade jobs in the Fragile category.
		if(GameData.instance.gameState == GameData.GameState.FreeRide || 
			(GameData.instance.gameState == GameData.GameState.Arcade && GameData.instance.curMission.curCategory != MissionManager.MissionCategory.Fragile))
			return;

		// Squared speed, so damage grows fourfold when speed doubles: 10 m/s gives 100/150 ≈ 0.67
		// × DamagePerHit, capped at 25.
		float impactVelocity = col.relativeVelocity.sqrMagnitude;
		
		float impact = impactVelocity/150f;

		float dmg = Mathf.Clamp(GameData.instance.curTrailer.DamagePerHit * impact, 0, 25);

		GameManager.instance.GetDamage(dmg);
	}
}
