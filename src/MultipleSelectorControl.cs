/*
 * Lets a multi-object selection in the editor be dragged as one group. While
 * EditHelper.selectedObjects holds more than one object, this object adds a BoxCollider to itself
 * and parents the selection under itself. Whenever the count changes, it recentres on the
 * selection and resizes the box. Mouse down records the grab offset. Dragging, after a hold of
 * over one second, moves this object and so its children within clamped limits. Mouse up releases
 * each selected piece through its TrackElementControl. When the selection drops below two, the
 * collider is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class MultipleSelectorControl : MonoBehaviour
{
    private bool canMove=false;
    private bool hasCollider=false;
    private BoxCollider myCollider;
    private Transform myTransform;
    private float distX,distY;
    private GameObject subObject;
    private int prevSize;

    public virtual void Start()
    {
        myTransform=transform;
        Debug.Log("START");
    }

    public virtual void Update()
    {
        Debug.Log("Update");
        // Re-evaluated every frame, so shrinking the selection to one object or none takes the
        // else branch below.
        canMove = (EditHelper.selectedObjects.Count>1);
        if(canMove==true)
        {
            if(hasCollider==false)
            {
                hasCollider=true;
                myCollider=(BoxCollider) gameObject.AddComponent(typeof(BoxCollider));
            }

            foreach(GameObject go in  EditHelper.selectedObjects)
            {
                // Re-parented each frame so newly selected objects also follow the group when it
                // moves.
                go.transform.parent=myTransform;
            }

            // The box is rebuilt only when the selection count changes; all children, including
            // former members, are detached first so moving the parent to the new centre does not
            // drag them along.
            if(EditHelper.selectedObjects.Count!=prevSize)
            {
                // Seeded from the first object, then replaced by whichever coordinate is farther
                // from world zero. The result is the object farthest from the origin, not from the
                // group centre.
                distX=EditHelper.selectedObjects[0].transform.position.x;
                distY=EditHelper.selectedObjects[0].transform.position.y;
                origin=Vector3.zero;
                myTransform.DetachChildren();
                foreach(GameObject go in EditHelper.selectedObjects)
                {
                    go.transform.parent=null;
                    if(Mathf.Abs(distX)<Mathf.Abs(go.transform.position.x))
                    {
                        distX=go.transform.position.x;
                    }
                    if(Mathf.Abs(distY)<Mathf.Abs(go.transform.position.y))
                    {
                        distY=go.transform.position.y;
                    }
                    origin.x+=go.transform.position.x;
                    origin.y+=go.transform.position.y;
                }
                // The centre is the mean x and y: objects at x=100 and x=300 give 200.
                origin.x/=EditHelper.selectedObjects.Count;
                origin.y/=EditHelper.selectedObjects.Count;

                myTransform.position=new Vector3(origin.x,origin.y,myTransform.position.z);

                // Each side is twice the distance from the new centre to that far coordinate. With
                // centre 200 and distX 300, the width is 200, which the minimum below raises to
                // 600.
                myCollider.size=new Vector3(Mathf.Abs(distX-transform.position.x)*2,Mathf.Abs(distY-transform.position.y)*2,300);

                subObject=null;

                if(myCollider.size.x<600)
                {
                    myCollider.size=new Vector3(600,myCollider.size.y,myCollider.size.z);
                }
                if(myCollider.size.y<600)
                {
                    myCollider.size=new Vector3(myCollider.size.x,600,myCollider.size.z);
                }
                prevSize=EditHelper.selectedObjects.Count;
            }

            // Holding either Shift key flattens the box to depth 1. Otherwise it is 300 deep.
            if(Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
            {
                myCollider.size=new Vector3(myCollider.size.x,myCollider.size.y,1);
            }
            else
            {
                myCollider.size=new Vector3(myCollider.size.x,myCollider.size.y,300);
            }
        }
        else
        {
            if(hasCollider==true)
            {
                hasCollider=false;
                Destroy(myCollider);
                // Resetting the count makes the next multi-selection rebuild the box.
                prevSize=0;
            }
        }
    }

    private bool canMoveMe=false;
    private float timer, offsetTime;
    private Vector3 screenSpace, pointVect, origin;
    Vector3 offsetVect;

    public virtual void OnMouseDown()
    {
        screenSpace = Camera.main.WorldToScreenPoint(myTransform.position);
        // Offset between the cursor's world point at the object's screen depth and the object's
        // position, so the grab point stays under the cursor while dragging.
        offsetVect = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x,Input.mousePosition.y, screenSpace.z)) - myTransform.position;
        canMoveMe=false;
        offsetTime=Time.time;

    }
    
    public virtual void OnMouseDrag()
    {
        if(canMoveMe==false)
        {
            timer = Time.time - offsetTime;
            // Movement starts only after the button has been held more than one second, for
            // example 1.2 s.
            if(timer%60>1)
            {
                canMoveMe=true;
            }
        }
        else
        {
            pointVect = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenSpace.z)) - offsetVect;
            pointVect.z = 0;
            
            // y is clamped to ±maxCubeHeight, and pointVect is clamped too. With a limit of 500, a
            // target of 650 is placed at 500.
            if ((pointVect.y <= GUISettingss.maxCubeHeight && pointVect.y >= 0)
                || (pointVect.y >= -GUISettingss.maxCubeHeight && pointVect.y < 0)) {
                myTransform.position = new Vector3 (myTransform.position.x, pointVect.y, myTransform.position.z);
            } else if (pointVect.y > GUISettingss.maxCubeHeight && pointVect.y >= 0) {
                myTransform.position = new Vector3 (myTransform.position.x, GUISettingss.maxCubeHeight, myTransform.position.z);
                pointVect.y=GUISettingss.maxCubeHeight;
            } else if (pointVect.y < -GUISettingss.maxCubeHeight && pointVect.y < 0) {
                myTransform.position = new Vector3 (myTransform.position.x, -GUISettingss.maxCubeHeight, myTransform.position.z);
                pointVect.y=-GUISettingss.maxCubeHeight;
            }
            
            // x is clamped to ±(limCamPosX − 500). With limCamPosX 3000, the group stays between
            // -2500 and 2500.
            if ((pointVect.x <= (GUISettingss.limCamPosX - 500) && pointVect.x >= 0)
                || (pointVect.x >= -GUISettingss.limCamPosX + 500 && pointVect.x < 0)) {
                myTransform.position = new Vector3 (pointVect.x, myTransform.position.y, myTransform.position.z);
            } else if (pointVect.x > GUISettingss.limCamPosX - 500 && pointVect.x >= 0) {
                myTransform.position = new Vector3 (GUISettingss.limCamPosX - 500, myTransform.position.y, myTransform.position.z);
                pointVect.x=GUISettingss.limCamPosX - 500;
            } else if (pointVect.x < -GUISettingss.limCamPosX + 500 && pointVect.x < 0) {
                myTransform.position = new Vector3 (-GUISettingss.limCamPosX + 500, myTransform.position.y, myTransform.position.z);
                pointVect.x=-GUISettingss.limCamPosX + 500;
            }
        }

    }
    
    public virtual void OnMouseUp()
    {
        // The group is dropped as a piece is: each piece it carried is released there (a bridge's far end renames its near end).
        foreach(GameObject go in EditHelper.selectedObjects.ToArray())
        {
            ((TrackElementControl)go.GetComponent(typeof(TrackElementControl))).ReleaseObject();
        }
    }

}
