/*
 * An empty component listed in the Add Component menu under Land/Button_Land_Editors.
 */
using UnityEngine;

[AddComponentMenu("Land/Button_Land_Editors")]
public class Button_Land_Editors : MonoBehaviour {

}
