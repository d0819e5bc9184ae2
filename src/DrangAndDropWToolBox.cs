using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class DrangAndDropWToolBox : MonoBehaviour
{
    // called by the object dragging gesture
    void OnDragBegin()
    {
        // Kinematic while dragged so gravity and collisions do not fight the drag.
        this.rigidbody.isKinematic = true;
        this.rigidbody.useGravity = false;
    }

    // called by the object dragging gesture
    void OnDragEnd()
    {
        this.rigidbody.isKinematic = false;
        this.rigidbody.useGravity = true;
        // Wakes a sleeping body so it falls at once.
        this.rigidbody.WakeUp();
    }    
}
