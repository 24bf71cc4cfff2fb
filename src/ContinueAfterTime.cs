/*
 * Waits _waitTime seconds of game time after the object starts, then raises OnContinue once with
 * the configured _index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System;

public class ContinueAfterTime : MonoBehaviour {

    [Serializable]
    public class Continue : UnityEvent<int>
    {

    }

    public Continue OnContinue;

    [UnityEngine.SerializeField]
    private int _index;

    [UnityEngine.SerializeField]
    private float _waitTime = 2;
    IEnumerator Start()
    {
        float counter = 0.0f;

        while(counter < _waitTime)
        {
            // Counting Time.deltaTime makes the wait follow Time.timeScale, so it stretches when
            // time is slowed.
            counter += Time.deltaTime;
            yield return null;
        }

        RaiseContinue();
    }

    private void RaiseContinue()
    {
        if (OnContinue != null)
            OnContinue.Invoke(_index);
    }
}
