/*
 * An on-screen button toggles a hierarchy between its normal form and a statically batched clone.
 * Start takes this object's first child as the source. Each press either clones the source,
 * combines the clone's meshes and hides the source, or destroys the clone and shows the source
 * again, and onOff records which of the two states is current.
 */
using UnityEngine;

public class BatcherRuntime : MonoBehaviour {

    public Texture testingbuttonTexture;
    GameObject IndustrialParent;
    GameObject IndustrialCopy;

    bool onOff;
    // Use this for initialization
    void Start () {
        //first child of industrial zone must have the meshes o batcher
         IndustrialParent = transform.GetChild(0).gameObject;
        if (IndustrialParent == null)
        {
            Debug.LogError("nothing assigned for batching");
            return;
        }

	}

    void OnGUI()
    {

        if (testingbuttonTexture == null)
        {
            Debug.LogError("assign a texture on testing button");
            return;
        }
       // GUI.Button returns true only for the click that completes a press, so each press flips
       // the state once.
       if ( GUI.Button(new Rect(250,250, 50, 50), testingbuttonTexture))
       {
           //do on off action
           if (!onOff)
           {
               CreateStaticCopy();
               // The source is hidden only after Instantiate because a clone copies the active
               // state of its source, so hiding it first would give an inactive clone.
               IndustrialParent.SetActive(false);
               Debug.Log("Batched ON");
               onOff = true;
           }
           else
           {
               RemoveStaticCopy();
               Debug.Log("Batched OFF");
               onOff = false;
           }
       }
    }
    void CreateStaticCopy()
    {
        IndustrialCopy = Instantiate(IndustrialParent, IndustrialParent.transform.position, IndustrialParent.transform.rotation) as GameObject;
        IndustrialCopy.name = IndustrialParent.name + "_Batched";
        IndustrialCopy.transform.parent = IndustrialParent.transform.parent;
        //***this is the magic line
        StaticBatchingUtility.Combine(IndustrialCopy);
    }
    void RemoveStaticCopy()
    {
        Destroy(IndustrialCopy);
        IndustrialParent.SetActive(true);
        IndustrialCopy = null;
    }
}
