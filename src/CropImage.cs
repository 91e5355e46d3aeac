/*
 * Splits one texture into vertical strips, one for each current highlight part of the selected
 * objects. The strips are ordered along the camera's horizontal right axis, and each strip's width
 * is in proportion to that part's width on the axis. Every material of a part gets its strip and
 * the given colour.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pocket
{
    // Spreads one image over the current parts of all selected objects: each part gets the piece
    // of the image that lies in front of it, the parts side by side as the camera sees them.
    public class CropImage : MonoBehaviour
    {
        public void CalculateImages(Texture2D texture, Color color)
        {
            // Only the highlight at currentHighlight counts. Objects without Manipulate, or with
            // an empty highlight list, are skipped.
            List<Renderer> parts = new List<Renderer>();
            foreach (GameObject selectedObject in Global.selectionManager.selectedObjects)
            {
                Manipulate manipulate = selectedObject.GetComponent<Manipulate>();
                if (manipulate == null || manipulate.highlights.Count == 0)
                    continue;
                Renderer part = manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>();
                if (part != null)
                    parts.Add(part);
            }
            if (parts.Count == 0 || texture == null)
                return;

            Vector3 right = Camera.main.transform.right;
            // Right is flattened onto the ground plane, so ordering and widths ignore height.
            right.y = 0;
            right = right.normalized;

            // Summing the projections of min and max gives twice the bounds centre along right, so
            // parts sort by their centres.
            parts = parts.OrderBy(p => Vector3.Dot(p.bounds.min, right) + Vector3.Dot(p.bounds.max, right)).ToList();
            // Width is the bounds footprint projected onto right. With right = (0.6, 0, 0.8), size
            // x 2 and size z 1, the width is 1.2 + 0.8 = 2.
            List<float> widths = parts.Select(p => Mathf.Abs(p.bounds.size.x * right.x) + Mathf.Abs(p.bounds.size.z * right.z)).ToList();
            float total = widths.Sum();
            if (total <= 0)
                return;

            float start = 0;
            for (int i = 0; i < parts.Count; i++)
            {
                // Cumulative widths map to pixel columns. Widths 1 and 3 on a 400-pixel texture
                // give columns 0-100 and 100-400. x1 is clamped to at least x0 + 1, so every strip
                // is at least one pixel wide.
                int x0 = Mathf.Clamp(Mathf.RoundToInt(start / total * texture.width), 0, texture.width - 1);
                start += widths[i];
                int x1 = Mathf.Clamp(Mathf.RoundToInt(start / total * texture.width), x0 + 1, texture.width);

                Texture2D piece = new Texture2D(x1 - x0, texture.height);
                piece.SetPixels(texture.GetPixels(x0, 0, x1 - x0, texture.height));
                piece.Apply();
                piece.name = texture.name + "_" + i;

                foreach (Material material in parts[i].materials)
                {
                    material.color = color;
                    material.mainTexture = piece;
                }
            }
        }
    }
}
