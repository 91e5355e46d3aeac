/*
 * Shows popup message objects and dismisses them. A normal message stays for 1.5 seconds, then
 * widens and fades out before it is hidden. A confirm message waits for Enter, which runs the
 * delete-everything or exit action for whichever of those popups is active, or for Escape, which
 * hides it. ResetValues is the shared teardown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_Messages : MonoBehaviour
{
    bool blend = false;
    float blendWidth = 600f;
    float alpha = 1f;
    
    GameObject currentMessage;
    RectTransform rt;
    Image image;
    Text text;

    [System.NonSerialized] public bool isMessageActive = false;

    public void ShowMessage(GameObject messageObj, bool confirm = false)
    {
        ResetValues();
        messageObj.SetActive(true);

        currentMessage = messageObj;
        rt = messageObj.GetComponent<RectTransform>();
        image = messageObj.GetComponent<Image>();
        // The message's Text is taken from its first child.
        text = messageObj.transform.GetChild(0).gameObject.GetComponent<Text>();
        Global.ui_menu_tools.HideAllTools2();

        if (!confirm)
        {
            // ResetValues calls StopAllCoroutines, which also cancels a fade still pending from an
            // earlier message.
            StartCoroutine("blendOut");
        }
        else
        {
            isMessageActive = true;
        }
    }

    public void Confirmed()
    {
        ResetValues();
    }

    void Update()
    {
        if (blend && currentMessage != null && rt != null && alpha > 0f)
        {
            // Alpha drops by 2 per second, so the fade lasts about 0.5 s. In that time the width
            // grows from 600 to roughly 1800.
            blendWidth = blendWidth + Time.deltaTime * 2400f;
            alpha = alpha - Time.deltaTime * 2f;
            if(alpha < 0f)
            {
                alpha = 0f;
            }

            rt.sizeDelta = new Vector2(blendWidth, rt.sizeDelta.y);
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        }
        else if(blend && alpha <= 0f) //cleared
        {
            // Once alpha reaches zero, the message is hidden and its width and alpha are restored
            // for the next use.
            ResetValues();
        }

        if (Input.GetKeyDown(KeyCode.Escape) == true && currentMessage != null)
        {
            ResetValues();
        }

        if (Input.GetKeyDown(KeyCode.Return) == true && isMessageActive == true && currentMessage != null) //confirm
        {
            if(RendaVex.UIHandler.ui_message_deleteEverything.activeSelf)
            {
                Confirmed();
                Global.DestroyAllObjects();
                Global.saveAndLoad.SetOverwriteButtonState(false);
            }
            if (RendaVex.UIHandler.ui_message_exit.activeSelf)
            {
                Global.Exit();
            }
        }
    }

    void ResetValues()
    {
        StopAllCoroutines();
        blend = false;
        if (currentMessage != null)
        {
            currentMessage.SetActive(false);
            currentMessage = null;
        }
        blendWidth = 600f;
        alpha = 1f;

        // rt, image and text are not cleared, so the last message's components get full width and
        // opacity back even after it is hidden.
        if (rt != null)
        {
            rt.sizeDelta = new Vector2(blendWidth, rt.sizeDelta.y);
        }
        if (image != null)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        }
        if (text != null)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        }

        isMessageActive = false;
    }

    IEnumerator blendOut()
    {
        yield return new WaitForSeconds(1.5f);
        blend = true;
    }
}
