// What the editor scene's two halves (EditorWorld: world objects and catalogue; EditorUI: the UI
// tree) hand each other: inspector references that point from one half into the other.
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Player
{
    public static class EditorRefs
    {
        // set by EditorUI.Build, read by EditorWorld.Wire
        public static GameObject uiRoot;
        public static Button overwriteButton;
        public static GameObject overwriteTempText;
        public static Text sceneTitle;
        public static GameObject fileNameBox;
        public static InputField fileNameText;
        public static GameObject pleaseWaitForImages;
        public static Text waitForImagesText;
        public static Text memoryText;
        public static GameObject onlineFolderItemPrefab;
        public static GameObject onlineSaveListPanel;
        public static GameObject inventoryItemPrefab;
        public static GameObject lvlPanel1, lvlPanel2, lvlPanel3;
        public static GameObject fadeObject;

        // set by EditorWorld.Build, read by EditorUI.Build
        public static PostProcessProfile ppProfile;
        public static PostProcessVolume ppVolume;
        public static GameObject world;
        // UI_Menu_Booth (on the UI) lays parquet boards and booth walls into these world pools
        public static GameObject parkettElement, symaElement;
        public static Transform parkettPool, symaPool;
    }

    public static class EditorScene
    {
        /// <summary>Builds the editor scene "Start" (build index 1).</summary>
        public static void Build()
        {
            EditorWorld.Build();
            EditorUI.Build();
            EditorWorld.Wire();
        }
    }
}
