using UnityEngine;

public class CameraSettings : MonoBehaviour
{
	CharacterController controller;
	float heightStep = 0.1f;
	float maxHeight = 3.0f;
	float minHeight = 1.5f;
	
	public static float CharacterHeight;

    // Start is called before the first frame update
    void Start()
    {
		controller = GetComponent<CharacterController>();
        // Set the starting position for the camera to match the character's height
        if (Camera.main)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, controller.height, Camera.main.transform.position.z);
			CharacterHeight = controller.height;
        }
		
		SetHeight();
    }

    // Update is called once per frame
    void Update()
    {
		// Update the camera's and character's height if Page Up or Page Down is pressed
		
        if (Input.GetKey(KeyCode.RightShift) == false && Input.GetKey(KeyCode.LeftShift) == false && Input.GetKeyDown(KeyCode.PageUp)) //instant change (character height only)
        {
            SetHeightUp();
        }
        if (Input.GetKey(KeyCode.RightShift) == false && Input.GetKey(KeyCode.LeftShift) == false && Input.GetKeyDown(KeyCode.PageDown)) //instant change (character height only)
        {
            SetHeightDown();
        }

    }
		
	// Apply the character's height to the character center and the camera.
    void SetHeight()
    {
		controller.center = new Vector3(controller.center.x, controller.center.y + (heightStep / 2), controller.center.z);
        //this is the height settings for the center pov
        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, ((transform.position.y) + (controller.height / 2)), Camera.main.transform.position.z);
			CharacterHeight = controller.height;
		
    }
	
	// Increase the character and camera's height by the heightstep
	void SetHeightUp()
    {
		if(controller.height < maxHeight){
			controller.height = controller.height + heightStep;
			controller.center = new Vector3(controller.center.x, controller.center.y + (heightStep / 2), controller.center.z);
			//this is the height settings for the center pov
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, ((transform.position.y) + (controller.height / 2)), Camera.main.transform.position.z);
			CharacterHeight = controller.height;
		}
		
    }
	
	// Decrease the character and camera's height by the heightstep
	void SetHeightDown()
    {
		if(controller.height > minHeight){
			controller.height = controller.height - heightStep;
			controller.center = new Vector3(controller.center.x, controller.center.y - (heightStep / 2), controller.center.z);
			//this is the height settings for the center pov
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, ((transform.position.y) + (controller.height / 2)), Camera.main.transform.position.z);
			CharacterHeight = controller.height;
		}
    }

}
