/*
 * Adjusts the attached camera once, in Awake, using the ratio of the screen's longer side to its
 * shorter side, so portrait and landscape give the same ratio. A menu UI camera on a screen wider
 * than 1.5 has its pixel rect resized and moved. Every other case sets a field of view for one
 * aspect band. Game cameras in those bands also shift their parent's tilt and, for the 5:3 band,
 * its position.
 */
using UnityEngine;
 
[System.Serializable]
public class  AdjustGUIFovForAspect :MonoBehaviour
{
     public bool  gameCamera  =  false;
     public bool  menuUICamera  =  false;
     
     public virtual void  Awake (){
     
        float width = 0;
        float height = 0;
        
        if ( Screen.width > Screen.height )
        {
            width = Screen.width;
            height = Screen.height;
        }
        else
        {
            width = Screen.height;
            height = Screen.width;
        }
      
    
         // For example, 1920x1080 gives about 1.78, which picks the 16:9 band unless menuUICamera
         // is set. A menu camera at 1.5 or below falls through to the field of view bands.
         float aspect = (width / height);

         if ( aspect > 1.5f && menuUICamera ) {
                 // The rect height becomes 1.5 times its right edge, and y moves by half of width
                 // minus that height. A full 1920-wide rect gets height 2880 and y moved by -480.
                 float yaxis = (camera.pixelRect.xMax * 1.5f);
                 float offset = width - yaxis;
                 Rect rect = camera.pixelRect;
                 rect.height = yaxis;
                 camera.pixelRect = rect;
                 float centeredY = camera.pixelRect.y + (offset * 0.5f);
                 rect = camera.pixelRect;
                 rect.y = centeredY;
                 camera.pixelRect = rect;
             
         }
         else if ( aspect > 1.77f )
         {
             // 16:9
             camera.fov = 67.66f;
             // Game cameras need a parent transform, because the tilt is added to the parent's
             // angles.
             if ( gameCamera )
                camera.transform.parent.localEulerAngles = camera.transform.parent.localEulerAngles + new Vector3(3.9f, 0, 0);
         }
         else if ( aspect > 1.501f )
         {
             // 5:3
             camera.fov = 65.1f;
             if ( gameCamera )
             {
                 camera.transform.parent.localPosition = camera.transform.parent.localPosition + new Vector3(0, -0.1446f,  -0.123f);
                 camera.transform.parent.localEulerAngles = camera.transform.parent.localEulerAngles + new Vector3(2.45f, 0, 0);
             }
         }
         else
         {  
             // 4:3
             camera.fov = 60f;
             if ( gameCamera )
                camera.transform.parent.localEulerAngles = camera.transform.parent.localEulerAngles + new Vector3(0, 0, 0);
         }
     
     }
}
