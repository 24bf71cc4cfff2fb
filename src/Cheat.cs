/*
 * Sets ToRotate's rotation from the FromRotation Euler angles at start, and AddMoney grants one
 * million soft currency.
 */
using UnityEngine;

public class Cheat : MonoBehaviour 
{
	public Player Player;
	public Vector3 Euler;
	
	public Transform FromRotate;
	public Vector3 FromRotation;

	public Transform ToRotate;

	// Use this for initialization
	void Start () 
	{
		ToRotate.rotation = Quaternion.Euler(FromRotation);
	}

	public void AddMoney()
	{
		Account.instance.GainSoftCurrency(1000000);
	}

}
