/*
 * Pauses game time while the tutorial object is enabled and resumes normal speed when it is
 * disabled.
 */
using UnityEngine;

public class TimeTutorial : MonoBehaviour {
    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }
}
