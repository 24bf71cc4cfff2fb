/*
 * Passes pointer events from one star image to the shared StarHandler. Entering and leaving pass
 * this star's ID so stars up to it are lit or cleared. A click on any star counts as a rating,
 * whatever its ID.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelbeVel.Rateme
{
	public class StarButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		/// <summary>
		/// Set by StarHandler.Start from the star's child position.
		/// </summary>
		[HideInInspector]
		public int ID;

		[HideInInspector]
		public StarHandler Handler;

		public void OnPointerClick(PointerEventData eventData)
		{
		    Handler.StarClicked();
		}


		public void OnPointerDown(PointerEventData eventData)
		{
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
		    Handler.HoverStar(ID);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
		    Handler.HoverExitStar(ID);
		}
        
		public void OnPointerUp(PointerEventData eventData)
		{
		}
	}
}
