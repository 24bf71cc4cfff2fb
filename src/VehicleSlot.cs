/*
 * Shows one truck's name and average speed, and equips that truck on the currently selected
 * employee slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSlot : MonoBehaviour {

    public Text avrSpeedLoc;
    public Text nameLoc;
    public Image Background;

    public int truckIndex;
    public string truckname;
    public int avrgSpeed;

    public void Start()
    {
        avrSpeedLoc.text = avrgSpeed.ToString();
        nameLoc.text = truckname;
    }

   public void AssignTruck()
    {
        // Index -1 goes straight to EquipTruck without a database lookup.
        if (truckIndex == -1) {
            EmployeeManager.instance.EquipTruck(truckIndex, EmployeeManager.instance.currSelectedSlot.myData);
            return;
        }

        Stats truck = Database.instance.AllTrucks[truckIndex].myStats;

        // A listed truck is equipped only if it is unlocked and not in use; otherwise only a log
        // line is written.
        if (truck.inUse || !truck.Unlocked)
        {
            Debug.Log("cannot equip");
        }
        else
        {
            if (!truck.inUse && truck.Unlocked)
            {
                EmployeeManager.instance.EquipTruck(truckIndex, EmployeeManager.instance.currSelectedSlot.myData);
            }
        }
    }
}
