// The `show PATH` command: what the user sees of one object (shown or hidden, its text, toggle, slider,
// field, dropdown, button sprite, floor/board look, light, post-processing, number of children).
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Show turns one object into a single line of text; each part appears only when the object has
    /// that component, always in the same order.
    /// </summary>
    public static class Show
    {
        /// <summary>
        /// Prints at most three decimals in the invariant culture, so 1.5f becomes "1.5" and
        /// 0.12345f becomes "0.123", whatever the thread culture is.
        /// </summary>
        static string N(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);

        public static string Describe(GameObject g)
        {
            // The line starts as "name: shown" or "name: hidden", and the " | " parts follow.
            var sb = new StringBuilder(g.name + ": " + (g.activeInHierarchy ? "shown" : "hidden"));
            var text = g.GetComponent<Text>();
            // Newlines become " / " so a text with several lines keeps the description on one
            // line.
            if (text != null) sb.Append(" | text \"" + text.text.Replace("\n", " / ") + "\"");
            var toggle = g.GetComponent<Toggle>();
            if (toggle != null) sb.Append(" | on " + toggle.isOn);
            var slider = g.GetComponent<Slider>();
            if (slider != null) sb.Append(" | value " + N(slider.value));
            var field = g.GetComponent<InputField>();
            if (field != null) sb.Append(" | input \"" + field.text + "\"");
            var dropdown = g.GetComponent<Dropdown>();
            if (dropdown != null) sb.Append(" | option " + dropdown.value);
            var image = g.GetComponent<Image>();
            // Only an image that has a sprite adds a part.
            if (image != null && image.sprite != null) sb.Append(" | sprite " + image.sprite.name);
            var r = g.GetComponent<Renderer>();
            if (r != null)
            {
                var m = r.sharedMaterial;
                sb.Append(" | renderer " + (r.enabled ? "on" : "off"));
                // The colour is six hex digits without alpha. The texture and its tiling appear
                // only when a main texture is set, and emission only when the material has
                // _EmissionLM.
                if (m != null) sb.Append(" mat " + m.name + " #" + ColorUtility.ToHtmlStringRGB(m.color) + (m.mainTexture != null ? " tex " + m.mainTexture.name + " tiling " + N(m.mainTextureScale.x) + "x" + N(m.mainTextureScale.y) : "")
                    + (m.HasProperty("_EmissionLM") ? " emission " + N(m.GetFloat("_EmissionLM")) : ""));
                // Position is in world space and scale is local; both are printed only for objects
                // with a renderer.
                sb.Append(" | pos " + N(g.transform.position.x) + " " + N(g.transform.position.y) + " " + N(g.transform.position.z)
                    + " | scale " + N(g.transform.localScale.x) + " " + N(g.transform.localScale.y) + " " + N(g.transform.localScale.z));
            }
            var light = g.GetComponent<Light>();
            // A disabled light prints "off" instead of its intensity, but the y rotation is
            // printed either way.
            if (light != null) sb.Append(" | light " + (light.enabled ? N(light.intensity) : "off") + " rot y " + N(g.transform.eulerAngles.y));
            var volume = g.GetComponent<PostProcessVolume>();
            if (volume != null)
            {
                sb.Append(" | effects " + (volume.enabled ? "on" : "off"));
                foreach (var s in volume.profile.settings)
                {
                    sb.Append(" | " + s.GetType().Name + " " + (s.active ? "on" : "off"));
                    if (s is AmbientOcclusion ao) sb.Append(" intensity " + N(ao.intensity.value) + " radius " + N(ao.radius.value));
                }
            }
            // The bracketed count uses activeSelf, so a child counts as shown even when an
            // ancestor is inactive.
            if (g.transform.childCount > 0) sb.Append(" | children " + g.transform.childCount + " (" + g.transform.Cast<Transform>().Count(c => c.gameObject.activeSelf) + " shown)");
            return sb.ToString();
        }
    }
}
