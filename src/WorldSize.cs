using UnityEngine;

public class WorldSize : MonoBehaviour
{
    // Half-size of the world floor in metres.
    public static float worldSize = 5f;

    void Awake()
    {
        worldSize = GetComponent<Renderer>().bounds.extents.x;
    }
}
