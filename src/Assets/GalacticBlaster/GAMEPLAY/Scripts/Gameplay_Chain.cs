/*
 * Shows a chain count as one or two number sprites layered by that count, and every frame keeps
 * the display unrotated and 100 units from its parent in a direction set by the parent's tilt.
 */
using UnityEngine;


public class Gameplay_Chain : MonoBehaviour {

    public GameObject textOneDigit;
    public GameObject textTwoDigits1;
    public GameObject textTwoDigits2;


    /// <summary>
    /// Digit characters of the last number shown; the two-digit branch reads only the first two.
    /// </summary>
    private char[] charDigits;


    public void Display(int n)
    {
        charDigits = n.ToString().ToCharArray();
        // Depth rises by 2 per count, so a higher chain draws over a lower one, and digits use
        // this depth plus 2 to sit above their own background; for example, n = 3 gives 16 and 18.
        GetComponent<UISprite>().depth = (10 + n * 2);

        textOneDigit.SetActive(false);
        textTwoDigits1.SetActive(false);
        textTwoDigits2.SetActive(false);

        if (n < 10)
        {
            textOneDigit.SetActive(true);
            textOneDigit.GetComponent<UISprite>().spriteName = "GG_NUM2_" + n.ToString();
            textOneDigit.GetComponent<UISprite>().depth = 12 + n * 2;
        }
        
        if (n >= 10)
        {
            textTwoDigits1.SetActive(true);
            textTwoDigits2.SetActive(true);
            textTwoDigits1.GetComponent<UISprite>().spriteName = "GG_NUM2_" + charDigits[0].ToString();
            textTwoDigits2.GetComponent<UISprite>().spriteName = "GG_NUM2_" + charDigits[1].ToString();
            textTwoDigits1.GetComponent<UISprite>().depth = 12 + n * 2;
            textTwoDigits2.GetComponent<UISprite>().depth = 12 + n * 2;
        }
    }

    void Update()
    {
        transform.eulerAngles = Vector3.zero;

        // The cross product's z sign gives the lean direction; an upright parent gives angle 0 and
        // local position (0, 100, 0).
        float angleSign = Mathf.Sign( Vector3.Cross(transform.parent.up, Vector3.up).z );
        float angle = Vector3.Angle(transform.parent.up, Vector3.up);
        transform.localPosition = Quaternion.AngleAxis(angleSign * angle, Vector3.forward) * (new Vector2(0, 1) * 100);
    }
}
