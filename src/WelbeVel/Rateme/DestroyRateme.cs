/*
 * Removes the rating popup at once and starts the handler's waiting period before it may show
 * again.
 */
using UnityEngine;
using WelbeVel.Common;

namespace WelbeVel.Rateme
{
	public class DestroyRateme : MonoBehaviour
	{
	    public GameObject Root;

		public void Destroy()
		{
		    DestroyImmediate(Root);
			Singleton<RatemeHandler>.Instance.SetNextDisplay();
		}
	}
}
