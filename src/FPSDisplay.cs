/*
 * Holds a single public flag, false by default, and no behaviour.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    public bool showFPS = false;
}
