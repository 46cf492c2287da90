/*
 * Declares an empty Gameplay_BaseEffect subclass that adds nothing to its base.
 */
using UnityEngine;

public class Gameplay_PrincessEffect : Gameplay_BaseEffect {
   
}
