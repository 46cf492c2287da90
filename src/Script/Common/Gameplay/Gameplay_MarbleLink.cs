/*
 * Stretches a UISprite between two GameObjects on every physics step. SetLink stores the endpoints
 * and the draw depth, and FixedUpdate recentres, rotates and resizes the sprite once both
 * endpoints are set.
 */
using UnityEngine;

public class Gameplay_MarbleLink : MonoBehaviour {
    public GameObject start;
    public GameObject end;

    void FixedUpdate() {
        if (start != null && end != null) {
            FormLink();
        }
    }

    public void SetLink(GameObject start,GameObject end,int depth) {
        this.start = start;
        this.end = end;
        // The sprite's depth is three above the given depth.
        this.GetComponent<UISprite>().depth = depth + 3;
    }

    void FormLink() {

        // Midpoint of the two world positions with z fixed at 1. For example, (0,0) and (4,2) give
        // (2,1,1).
        Vector3 middlePoint = new Vector3((end.transform.position.x + start.transform.position.x) / 2
                                            , (end.transform.position.y + start.transform.position.y) / 2, 1);
        this.transform.position = middlePoint;
        // Rotate link to face marble
        Vector3 differenceVector = end.transform.localPosition - this.transform.localPosition;
        // Atan2 gives the full-circle angle in degrees. For example, a difference of (2,1) gives
        // about 26.6.
        float returnVal = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        this.transform.localRotation = Quaternion.AngleAxis(returnVal, Vector3.forward);
        // Scale to fit
        float newLength = Vector3.Distance(start.transform.localPosition,end.transform.localPosition);
        // Truncates the distance to whole units, so 4.47 becomes 4. The height stays unchanged.
        int width = (int)newLength;
        int height = this.GetComponent<UISprite>().height;
        this.GetComponent<UISprite>().SetDimensions(width, height);
        this.GetComponent<UISprite>().enabled = true;
    }
}
