/*
 * Snaps a draggable object onto a "Snap"-tagged trigger. When this point touches one while its
 * grandparent's Manipulate is dragging or editing height, the grandparent is moved. snaped blocks
 * further snaps until a Snap trigger is left.
 */
using UnityEngine;

public class SnapCollision : MonoBehaviour
{



    Manipulate manipulate;

    GameObject parent;

    int snapcount = 0;

    void Start()
    {

        // Both references come from the grandparent, so Start must run before any trigger event
        // uses them.
        manipulate = transform.parent.transform.parent.gameObject.GetComponent<Manipulate>();

        parent = transform.parent.transform.parent.gameObject;
        
    }



    void OnTriggerEnter(Collider other)
    {






        if (manipulate.snapAble
            &&
            other.gameObject.CompareTag("Snap"))

            if (manipulate.isDragging
                ||
                manipulate.isEditHeight)

                    if (!manipulate.snaped)
                    {

                        manipulate.snaped = true;
                        snapcount++;

                        manipulate.snapTolerance = 0;


                        Vector3 distance =  this.transform.position - manipulate.snapPointList[0].transform.position;
                        Vector3 newPoint =  manipulate.snapPointList[0].transform.position - this.transform.position;

                       


                        // Example: with this point at (1,0,0) and snapPointList[0] at (0,0,0),
                        // newPoint is (-1,0,0) and distance has length 1, so the parent goes to
                        // other's position plus (-1,0,0).
                        parent.transform.position = other.transform.position + newPoint.normalized * distance.magnitude;


                    // snapcount is per instance and never reset, so the tutorial only advances
                    // once this point has snapped at least twice.
                    if (Global.isTutorial && Global.tutorialStep == 20 && snapcount > 1)
                    {


                        Global.ui_menu_tutorial.GotoStep(21);



                    }



                }



    }




    void OnTriggerExit(Collider other)
    {





        if (manipulate.snapAble
                      &&
            other.gameObject.CompareTag("Snap"))
        {
            manipulate.snaped = false;
            
        }
        
    }





}
