/*
 * Sets the booth size and writes it into the two size labels. When showGrid1 is set, it also
 * rebuilds a grid of lines one metre apart as children of this object. Start applies the inspector
 * values once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridController : MonoBehaviour
{
    // Booth size in metres.
    public int gridX = 5;
    public int gridZ = 5;
    public bool showGrid1 = false;

    /// <summary>
    /// Holds the lines from the last call; they are destroyed before each rebuild so grids never
    /// pile up.
    /// </summary>
    private List<GameObject> gridLines = new List<GameObject>();

    void Start()
    {
        ChangeGrid(gridX, gridZ);
    }

    public void ChangeGrid(int x, int z)
    {
        gridX = x;
        gridZ = z;

        RendaVex.UIHandler.ui_BoothSizeXtext.GetComponent<Text>().text = gridX.ToString() + " m";
        RendaVex.UIHandler.ui_BoothSizeZtext.GetComponent<Text>().text = gridZ.ToString() + " m";

        foreach (GameObject line in gridLines)
            Destroy(line);
        gridLines.Clear();

        // With gridX 5, six lines are drawn at x = -2.5 to 2.5, centred on the object and lifted
        // 0.001 above the floor.
        if (showGrid1)
        {
            // one line per metre across the booth, in both directions
            for (int i = 0; i <= gridX; i++)
                AddLine("GridLineX" + i, new Vector3(-gridX * 0.5f + i, 0.001f, 0), new Vector3(0.01f, 0.01f, gridZ));
            for (int i = 0; i <= gridZ; i++)
                AddLine("GridLineZ" + i, new Vector3(0, 0.001f, -gridZ * 0.5f + i), new Vector3(gridX, 0.01f, 0.01f));
        }
    }

    private void AddLine(string lineName, Vector3 position, Vector3 size)
    {
        // a thin grey bar without a collider
        GameObject line = GameObject.CreatePrimitive(PrimitiveType.Cube);
        line.name = lineName;
        // DestroyImmediate removes the collider at once instead of at the end of the frame.
        DestroyImmediate(line.GetComponent<Collider>());
        // Reading .material gives each line its own material instance.
        line.GetComponent<Renderer>().material.color = Color.gray;
        line.transform.SetParent(transform, false);
        line.transform.localPosition = position;
        line.transform.localScale = size;
        gridLines.Add(line);
    }
}
