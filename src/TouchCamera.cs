/*
 * Pans and zooms the main camera's orthographic view from touches by moving this object's
 * transform. One finger drags the view, and two fingers pinch-zoom while keeping the world point
 * under their midpoint under them. oldTouchPositions holds the previous frame's touches, and a
 * null entry marks a gesture that has just begun. On that first frame the positions are only
 * recorded.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour {

    Vector2? [] oldTouchPositions = { null, null };
    Vector2 oldTouchVector;
    float oldTouchDistance;
    Camera myCamera;
	// Use this for initialization
	void Start () {
        myCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.touchCount == 0) {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }
        // 1 finger mode
        else if (Input.touchCount == 1)
        {
            // Re-anchors when the single touch is new or the previous frame had two fingers, so
            // lifting one finger of a pinch does not jump the view.
            if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = null;
            }
            else
            {
                Vector2 newTouchPosition = Input.GetTouch(0).position;

                // Converts the pixel delta to world units with 2 * orthographicSize / pixelHeight.
                // For example, at size 5 and 1000 px height, a 100 px drag moves the camera 1
                // unit.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] - newTouchPosition) * myCamera.orthographicSize / myCamera.pixelHeight * 2f));

                oldTouchPositions[0] = newTouchPosition;
            }
        }
        // 2 finger mode
        else
        {
            if (oldTouchPositions[1] == null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = Input.GetTouch(1).position;
                oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
                oldTouchDistance = oldTouchVector.magnitude;
            }
            else
            {
                
                Vector2 screenSize = new Vector2(myCamera.pixelWidth, myCamera.pixelHeight);

                Vector2[] newTouchPositions = { Input.GetTouch(0).position, Input.GetTouch(1).position };
                Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
                float newTouchDistance = newTouchVector.magnitude;

                // The finger midpoint's offset from screen centre is added in world units at the
                // old size, then subtracted at the new size. This keeps the world point under the
                // old midpoint under the new midpoint.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] + oldTouchPositions[1] - screenSize) * myCamera.orthographicSize / screenSize.y)); 
                // With fingers spreading from 100 px to 200 px apart, the size halves and the view
                // zooms in.
                myCamera.orthographicSize *= oldTouchDistance / newTouchDistance;
                transform.position -= transform.TransformDirection((newTouchPositions[0] + newTouchPositions[1] - screenSize) * myCamera.orthographicSize / screenSize.y);

                oldTouchPositions[0] = newTouchPositions[0];
                oldTouchPositions[1] = newTouchPositions[1];
                oldTouchVector = newTouchVector;
                oldTouchDistance = newTouchDistance;
            }
        }
    }
}
