/*
 * Declares a subclass of Gameplay_BaseEffect that adds no members of its own.
 */
using UnityEngine;

public class Gameplay_ItemEffect : Gameplay_BaseEffect {

}
