/*
 * A panel that slides horizontally between min and max anchored X. It either follows a one-finger
 * drag and snaps to an end on release, or animates open or closed from a tap or a call. isOpened
 * holds the settled state, and startDrag must run before endDrag so that the drag's direction can
 * be measured.
 */
using UnityEngine;
using System.Collections;


public class SideWindow : MonoBehaviour {

    public float min = 0, max = 0, current = 0;
    public RectTransform myParent;
    public RectTransform hint;
    private Touch myTouch;
    public bool isOpened;
    public float moveSpeed;

    private float start = 0, end = 0;

    public void Dragging()
    {
        if (Input.touchCount == 1)
        {
            myTouch = Input.GetTouch(0);
            float past = myTouch.position.x;
            past -= myTouch.deltaPosition.x;
            // Since past is the previous X, this adds deltaPosition.x: a finger moving 10 pixels
            // right raises current by 10.
            current -= past - myTouch.position.x;
            current = Mathf.Clamp(current, min, max);
            myParent.anchoredPosition=new Vector2(Mathf.Clamp(current, min, max),0) ;
        }
        current = Mathf.Clamp(current, min, max);
    }
    public void startDrag()
    {
        current = myParent.anchoredPosition.x;
        start = current;
    }

    public void endDrag()
    {
        end = current;

        float fin = end - start;
        // Scaling the drag distance makes the clamp snap to an end: a 3-pixel drag right gives
        // 299997, which clamps to max, and any leftward drag lands on min.
        fin *= 99999;
        myParent.anchoredPosition= new Vector2(Mathf.Clamp(fin, min, max), 0);

        // The snapped state is the window's state, so a tap afterwards runs the other routine.
        isOpened = myParent.anchoredPosition.x >= max;
        hint.eulerAngles = new Vector3(0, 0, isOpened ? 0 : 180);
    }

    public void AutoOpen()
    {
        if (this.gameObject.activeInHierarchy)
        {
           StartCoroutine("doOpen");
        }
    }


    public void AutoClose()
    {
        if (this.gameObject.activeInHierarchy)
        {
           StartCoroutine("doClose");
        }
    }

    public void WindowClick()
    {
        if (isOpened)
        {
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine("doClose");
            }
        }
        else
        {
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine("doOpen");
            }
        }

    }

    IEnumerator doOpen()
    {
        while (myParent.anchoredPosition.x < max)
        {
            if (isOpened)
            {
                break;
            }

            float newX = myParent.anchoredPosition.x + moveSpeed * Time.deltaTime;
            myParent.anchoredPosition = new Vector2(Mathf.Clamp(newX, min, max), 0);
            // Each yield waits one frame, so the panel moves moveSpeed units per second until it
            // reaches max or isOpened is already true.
            yield return 1;
        }

        hint.eulerAngles = new Vector3(0, 0, 0);
        isOpened = true;
       
        yield return null;
    }

    IEnumerator doClose()
    {
        // Mirrors doOpen: it stops at min or when isOpened is already false, then turns the hint
        // the other way.
        while (myParent.anchoredPosition.x > min)
        {
            if (!isOpened)
            {
                break;
            }

            float newX = myParent.anchoredPosition.x - moveSpeed * Time.deltaTime;
            myParent.anchoredPosition = new Vector2(Mathf.Clamp(newX, min, max), 0);
            yield return 1;
        }

        hint.eulerAngles = new Vector3(0, 0, 180);
        isOpened = false;

        yield return null;
    }
}
