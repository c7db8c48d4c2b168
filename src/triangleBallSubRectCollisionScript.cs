/*
 * Forwards trigger contacts from a child collider to its parent object, so that two parents can
 * learn about each other's proximity. Only colliders tagged "ProximityTrigger" count, and each one
 * is resolved to its own parent. Both parents then receive OnTriggerEnter or OnTriggerExit with
 * the other parent as the argument.
 */
using UnityEngine;

public class triangleBallSubRectCollisionScript : MonoBehaviour {

    private GameObject myParent;

	// Use this for initialization
	void Start () {
        // Cached once in Start; the object must already have a parent, or this throws.
        myParent = transform.parent.gameObject;
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ProximityTrigger")
        {
            // The tagged collider must itself be a child, because its parent is the object that
            // takes part in the exchange.
            GameObject otherObject = other.transform.parent.gameObject;
            // Stops a parent from reacting to proximity colliders that belong to itself.
            if (otherObject != myParent)
            {
                // SendMessage passes a GameObject, not a Collider, so receivers need an
                // OnTriggerEnter that accepts a GameObject parameter.
                transform.parent.gameObject.SendMessage("OnTriggerEnter", otherObject);
                otherObject.SendMessage("OnTriggerEnter", myParent);
            }
            
        }
        
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "ProximityTrigger")
        {
            GameObject otherObject = other.transform.parent.gameObject;
            if (otherObject != myParent)
            {
                // Mirrors the enter path, so each pair gets exit messages in both directions.
                transform.parent.gameObject.SendMessage("OnTriggerExit", otherObject);
                otherObject.SendMessage("OnTriggerExit", myParent);
            }
        }
    }
}
