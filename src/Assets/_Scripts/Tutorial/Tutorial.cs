using UnityEngine;

// Marks a page of POP_TUTORIAL; Controller_Tutorial shows the pages by name.
public class Tutorial : MonoBehaviour
{
}
