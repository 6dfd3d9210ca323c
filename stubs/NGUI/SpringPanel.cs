// Replacement of the NGUI members the game calls: SpringPanel (only the component, which the game looks up and disables; no spring motion).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
}
