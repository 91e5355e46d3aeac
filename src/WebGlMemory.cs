/*
 * Shows memory use in a UI Text when Global.fpsDisplay.showFPS is on. GetMemory waits one second
 * unless told not to. On WebGL it then shows dynamic over total heap size from the JavaScript
 * plugin. On other platforms it shows the managed heap from GC.GetTotalMemory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WebGlMemory : MonoBehaviour
{
    public Text memoryText;
    [DllImport("__Internal")]
    private static extern uint GetTotalMemorySize();
    [DllImport("__Internal")]
    private static extern uint GetTotalStackSize();
    [DllImport("__Internal")]
    private static extern uint GetStaticMemorySize();
    [DllImport("__Internal")]
    private static extern uint GetDynamicMemorySize();



    void Start()
    {
        if (Global.fpsDisplay.showFPS)
            StartCoroutine(GetMemory(true));

       


    }


    public void UpdateMemoryUsed()
    {
        if (Global.fpsDisplay.showFPS)
            StartCoroutine(GetMemory(true));
    }
    public void UpdateMemoryUsedWithoutDelay()
    {
        if (Global.fpsDisplay.showFPS)
            StartCoroutine(GetMemory(false));
    }

    IEnumerator GetMemory(bool delay)
    {

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // Start and UpdateMemoryUsed pass true and wait one second;
            // UpdateMemoryUsedWithoutDelay measures at once.
            if(delay)
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(GetWebGLMemoryUsed());
        }
        else
        {
            if (delay)
                yield return new WaitForSeconds(1.0f);
            StartCoroutine(GetStandaloneMemoryUsed());
        }
      
        

        yield return null;
    }
    IEnumerator GetStandaloneMemoryUsed()
    {
        // Passing true waits for a garbage collection first, so the figure is the live managed
        // heap, but the call can stall a frame.
        double MemorySize = System.GC.GetTotalMemory(true);
        // Example: 52428800 bytes / 1024 / 1024 gives 50, shown as "50 MB"; results keep at most
        // three decimals.
        string sizeString = string.Format("{0} MB", Math.Round(MemorySize / 1024 / 1024, 3));
        string memorystring = "Memory: " + sizeString;
        Debug.Log(memorystring);
        memoryText.text = memorystring;
        
        
    
        yield return null;
    }

    IEnumerator GetWebGLMemoryUsed()
    {
        

        // The uint is widened to double so the divisions by 1024 keep fractions instead of
        // truncating.
        double MemorySize_total = GetTotalMemorySize();
        string sizeString_total = string.Format("{0} MB", Math.Round(MemorySize_total / 1024 / 1024, 3));



        double MemorySize_used = GetDynamicMemorySize();
        string sizeString_used = string.Format("{0} MB", Math.Round(MemorySize_used / 1024 / 1024, 3));



        string memorystring = "Memory: " + sizeString_used + " / " + sizeString_total;




        Debug.Log(memorystring);
        memoryText.text = memorystring;

        yield return null;
    }






}
