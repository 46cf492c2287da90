/*
 * Declares a List<GameObject> subclass that adds no members of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gameplay_Marble_Management : List<GameObject> {

}
