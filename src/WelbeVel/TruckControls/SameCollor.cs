/*
 * CheckUpgrade has an empty body, so this component does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.TruckControls
{
	public class SameCollor : MonoBehaviour {

		public void CheckUpgrade(){ 
			
		}
		
	}
}
