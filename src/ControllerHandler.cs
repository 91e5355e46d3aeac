/*
 * Switches among three camera modes on F1/F2/F3, on Tab cycling or on a menu click. Every route
 * goes through the waitForFade coroutine. A request stores the target index in selectedCam, starts
 * the coroutine and raises the static waiting flag, so other requests are ignored until the switch
 * ends. After half a second of fade-out the coroutine updates the menu button sprites, copies
 * selectedCam into currentCam and calls nextCamera. nextCamera enables the chosen camera, its
 * audio listener and its controller scripts, disables the rest, and swaps lights and the floor
 * color. Ctrl with keypad keys also changes the main camera's field of view.
 */
using System.Collections;
using UnityEngine;

/* 
Camera Placement Mode Functionality
-Maintain list of possible game objects to switch to.
-F1/F2/F3 select a camera, Tab cycles through the game objects.
*/

public class ControllerHandler : MonoBehaviour
{
   /// <summary>
   /// Index 1 must carry a TopViewController and index 2 must carry Movement, Orbit and
   /// CameraSettings. Tab cycling wraps over the full length of this array.
   /// </summary>
   public GameObject[] Controllers;
   /// <summary>
   /// Static index of the active mode, shared by every instance. Its starting value of 0 means
   /// Start sets up the orbit mode without a fade.
   /// </summary>
   public static int currentCam = 0;
   public static bool syncCam = false;

   public static bool nextCam = false;

   /// <summary>
   /// Target index of the pending switch. Tab cycling also counts from this value rather than from
   /// currentCam.
   /// </summary>
   public static int selectedCam = 0;

   /// <summary>
   /// True from the moment a switch is requested until the coroutine finishes. It stops F-keys, Tab
   /// and menu clicks from starting overlapping fades.
   /// </summary>
   public static bool waiting = false;


   private GameObject fpsCam;

   private GameObject orbitCam;

   private GameObject topCam;

   // Start is called before the first frame update
   void Start()
   {
      // transform.Find searches by path below this object. A missing child gives null, and the
      // .gameObject access then throws.
      orbitCam = transform.Find("Orbit Center Controller/Camera").gameObject;
      topCam = transform.Find("CameraTop").gameObject;
      fpsCam = transform.Find("First Person Controller/Main Camera").gameObject;
      
      // currentCam and selectedCam are equal here, so the same button is first reset and then set
      // active, and active wins.
      CheckButtonColors();
      // Applies the starting mode directly, with no fade.
      nextCamera();
   }

   // Update is called once per frame
   void Update()
   {
      // The currentCam check ignores a key for the mode already shown. The waiting check drops key
      // presses made during a fade.
      if (Input.GetKeyDown(KeyCode.F1) && currentCam != 0 && !waiting)
      {
        
         selectedCam = 0;
         // The coroutine runs up to its first yield before returning, so the fade has already
         // started when waiting is set.
         StartCoroutine("waitForFade");
         waiting = true;
      }

      if (Input.GetKeyDown(KeyCode.F2) && currentCam != 1 && !waiting)
      {
         selectedCam = 1;
         StartCoroutine("waitForFade");
         waiting = true;
      }

      if (Input.GetKeyDown(KeyCode.F3) && currentCam != 2 && !waiting)
      {
         selectedCam = 2;
         StartCoroutine("waitForFade");
         waiting = true;
      }

      if (Input.GetKeyDown(KeyCode.Tab) && Input.GetKey(KeyCode.LeftControl) == false && Global.isTutorial == false && Global.pocketUI2.inventoryVisible == false)
      {
         // With three controllers, Tab from index 2 wraps to 0, and Shift+Tab from 0 wraps to 2.
         int newCam = selectedCam;
         if (Input.GetKey(KeyCode.LeftShift))
         {
            if (newCam > 0)
            {
               newCam--;
            }
            else
            {
               newCam = (Controllers.Length - 1);
            }
         }
         else
         {
            if (newCam < (Controllers.Length - 1))
            {
               newCam++;
            }
            else
            {
               newCam = 0;
            }
         }

         // The new index is computed even during a fade, but it is only committed when no switch
         // is pending.
         if (!waiting)
         {
            selectedCam = newCam;
            StartCoroutine("waitForFade");
            waiting = true;
         }
      }

      // +/- to decrease or increase the zoom in all cameras
      if (Input.GetKey(KeyCode.KeypadPlus) && Input.GetKey(KeyCode.LeftControl) && Global.isTutorial == false)
      {
         // The limit is checked before adding, so the field of view can pass 120 slightly. For
         // example, 119.9 with a deltaTime of 0.02 becomes 120.14.
         if (Camera.main.fieldOfView < 120)
         {
            // The field of view grows at about 12 degrees per second while the keys are held,
            // regardless of frame rate.
            Camera.main.fieldOfView = Camera.main.fieldOfView + (Time.deltaTime * 12);
         }
      }
      if (Input.GetKey(KeyCode.KeypadMinus) && Input.GetKey(KeyCode.LeftControl) && Global.isTutorial == false)
      {
         if (Camera.main.fieldOfView > 30)
         {
            Camera.main.fieldOfView = Camera.main.fieldOfView - (Time.deltaTime * 12);
         }
      }
      // * to reset the zoom, for if the user scrolls the number far
      // Did not want to be able to reset zoom in the tutorial
      if (Input.GetKeyDown(KeyCode.KeypadMultiply) && Input.GetKey(KeyCode.LeftControl) && Global.isTutorial == false)
      {
         // Resets the field of view to 60 in a single step.
         Camera.main.fieldOfView = 60;
      }
   }

   /// <summary>
   /// Each branch turns off the other two modes' cameras, listeners and scripts before turning on
   /// its own. An index outside 0–2 only switches the slider panels.
   /// </summary>
   void nextCamera()
   {
      // The top-view slider panel is shown only for index 1. Every other index shows the
      // perspective panel.
      if (currentCam == 1)
      {
         RendaVex.UIHandler.ui_topViewLightSliders.SetActive(true);
         RendaVex.UIHandler.ui_perspectiveLightSliders.SetActive(false);
      }
      else
      {
         RendaVex.UIHandler.ui_topViewLightSliders.SetActive(false);
         RendaVex.UIHandler.ui_perspectiveLightSliders.SetActive(true);
      }



      if (currentCam == 0)
      {
         fpsCam.GetComponent<Camera>().enabled = false;
         fpsCam.GetComponent<AudioListener>().enabled = false;
         Controllers[2].GetComponent<Movement>().enabled = false;
         Controllers[2].GetComponent<Orbit>().enabled = false;
         Controllers[2].GetComponent<CameraSettings>().enabled = false;

         topCam.GetComponent<Camera>().enabled = false;
         topCam.GetComponent<AudioListener>().enabled = false;
         Controllers[1].GetComponent<TopViewController>().enabled = false;

         Global.topViewLight.gameObject.SetActive(false);
         Global.terrainLight.gameObject.SetActive(true);
         Global.spotLight.gameObject.SetActive(true);

         // Modes 0 and 2 use shadows and the preset floor color that matches preset_white. Mode 1
         // uses a flat top-view color with no shadows.
         Global.worldObj.GetComponent<MeshRenderer>().receiveShadows = true;
         if (Global.skins.preset_white == true)
         {
            Global.worldObj.GetComponent<MeshRenderer>().materials[0].color = Global.skins.whitePresetFloorColor;
         }
         else
         {
            Global.worldObj.GetComponent<MeshRenderer>().materials[0].color = Global.skins.darkPresetFloorColor;
         }


         orbitCam.GetComponent<Camera>().enabled = true;
         orbitCam.GetComponent<AudioListener>().enabled = true;
         orbitCam.GetComponent<OrbitCenterRotation>().enabled = true;


      }

      if (currentCam == 1)
      {
         fpsCam.GetComponent<Camera>().enabled = false;
         fpsCam.GetComponent<AudioListener>().enabled = false;
         Controllers[2].GetComponent<Movement>().enabled = false;
         Controllers[2].GetComponent<Orbit>().enabled = false;
         Controllers[2].GetComponent<CameraSettings>().enabled = false;

         orbitCam.GetComponent<Camera>().enabled = false;
         orbitCam.GetComponent<AudioListener>().enabled = false;
         orbitCam.GetComponent<OrbitCenterRotation>().enabled = false;

         topCam.GetComponent<Camera>().enabled = true;
         topCam.GetComponent<AudioListener>().enabled = true;
         Controllers[1].GetComponent<TopViewController>().enabled = true;

         Global.topViewLight.gameObject.SetActive(true);
         Global.terrainLight.gameObject.SetActive(false);
         Global.spotLight.gameObject.SetActive(false);

         Global.worldObj.GetComponent<MeshRenderer>().receiveShadows = false;
         Global.worldObj.GetComponent<MeshRenderer>().materials[0].color = Global.skins.topviewPresetFloorColor;
      }

      if (currentCam == 2)
      {
         orbitCam.GetComponent<Camera>().enabled = false;
         orbitCam.GetComponent<AudioListener>().enabled = false;
         orbitCam.GetComponent<OrbitCenterRotation>().enabled = false;

         topCam.GetComponent<Camera>().enabled = false;
         topCam.GetComponent<AudioListener>().enabled = false;
         Controllers[1].GetComponent<TopViewController>().enabled = false;

         Global.topViewLight.gameObject.SetActive(false);
         Global.terrainLight.gameObject.SetActive(true);
         Global.spotLight.gameObject.SetActive(true);

         Global.worldObj.GetComponent<MeshRenderer>().receiveShadows = true;
         if(Global.skins.preset_white == true)
         {
             Global.worldObj.GetComponent<MeshRenderer>().materials[0].color = Global.skins.whitePresetFloorColor;
         }
         else
         {
             Global.worldObj.GetComponent<MeshRenderer>().materials[0].color = Global.skins.darkPresetFloorColor;
         }

         fpsCam.GetComponent<Camera>().enabled = true;
         fpsCam.GetComponent<AudioListener>().enabled = true;
         Controllers[2].GetComponent<Movement>().enabled = true;
         Controllers[2].GetComponent<Orbit>().enabled = true;
         Controllers[2].GetComponent<CameraSettings>().enabled = true;
      }
   }



   /// <summary>
   /// Entry point for menu buttons. It applies the same guards as the F-keys, so choosing the
   /// current mode does nothing.
   /// </summary>
   public void modeClickMainMenu(int selcam)
   {
      if (currentCam != selcam && !waiting)
      {

         selectedCam = selcam;

         StartCoroutine("waitForFade");
         waiting = true;
      }
   }

   /// <summary>
   /// Must run while currentCam still holds the old index, so the old button is reset before the
   /// new one is marked active.
   /// </summary>
   void CheckButtonColors()
   {
      if (currentCam == 0)
         RendaVex.UIHandler.ui_menuOrbitButton.GetComponent<UnityEngine.UI.Image>().sprite = RendaVex.UIHandler.standardButtonSprite;
      else if (currentCam == 1)
         RendaVex.UIHandler.ui_menuTopViewButton.GetComponent<UnityEngine.UI.Image>().sprite = RendaVex.UIHandler.standardButtonSprite;
      else
         RendaVex.UIHandler.ui_menuFirstPersonButton.GetComponent<UnityEngine.UI.Image>().sprite = RendaVex.UIHandler.standardButtonSprite;

      if (selectedCam == 0)
         RendaVex.UIHandler.ui_menuOrbitButton.GetComponent<UnityEngine.UI.Image>().sprite = RendaVex.UIHandler.activeButtonSprite;
      else if (selectedCam == 1)
         RendaVex.UIHandler.ui_menuTopViewButton.GetComponent<UnityEngine.UI.Image>().sprite = RendaVex.UIHandler.activeButtonSprite;
      else
         RendaVex.UIHandler.ui_menuFirstPersonButton.GetComponent<UnityEngine.UI.Image>().sprite = RendaVex.UIHandler.activeButtonSprite;
   }

   IEnumerator waitForFade()
   {
      FadeScreenInOut.fadeOut = true;
      // The real switch happens half a second after the fade-out begins.
      yield return new WaitForSeconds(0.5f);
      CheckButtonColors();
      currentCam = selectedCam;
      // currentCam must be updated before this call, because nextCamera reads it.
      nextCamera();
      FadeScreenInOut.fadeOut = false;
      // waiting is cleared last, so no new request can start until the fade-in has begun.
      waiting = false;
   }
}
