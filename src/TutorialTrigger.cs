/*
 * Shows the next tutorial once something settles in this zone. If helpers are required, two
 * trigger entries must be counted and the speed must drop below 5 first.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    private int ParkingHelperCounter;
    private bool inZone = false;
    private int maxHelpers = 2;
    public bool requiresHelpers = true;

    
    void OnEnable()
    {
        inZone = false;
        this.ParkingHelperCounter = 0;
    }

    void FixedUpdate()
    {
        if (inZone)
        {
            if (!requiresHelpers || GameData.instance.Speed < 5)
            {
            // Cleared before advancing so that the next tutorial is shown only once per arrival.
            inZone = false;
                TutorialManager.instance.ShowNextTutorial();
            }
        }
        }

        void OnTriggerEnter()
    {
        if (requiresHelpers)
        {
            // Clamping keeps the count between 0 and 2, so repeated entries or exits cannot push
            // it out of range.
            this.ParkingHelperCounter =
                Mathf.Clamp(this.ParkingHelperCounter + 1, 0, maxHelpers);
            if (this.ParkingHelperCounter == maxHelpers)
            {
                inZone = true;
            }
        }
        else
        {
            inZone = true;
        }

    }

    void OnTriggerExit()
    {
        this.ParkingHelperCounter =
            Mathf.Clamp(this.ParkingHelperCounter - 1, 0, maxHelpers);
        inZone = false;
    }
}
