/*
 * Forwards a UI button's clicks to InterfaceManager.SwitchCamera as the integer value of the
 * chosen view. The listener is added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitchButton : MonoBehaviour {
    Button button;
    public enum CamViewType { ThirdPerson, Overhead, FirstPerson, Cabin, Reverse }

    public CamViewType camType;

    void OnEnable()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        button.onClick.AddListener(SetCamera);
    }

    void OnDisable()
    {
        button.onClick.RemoveListener(SetCamera);
    }

    public void SetCamera()
    {
        // The cast passes the enum position, from 0 for ThirdPerson to 4 for Reverse.
        InterfaceManager.instance.SwitchCamera((int)camType);
    }
}
