/*
 * Keeps, for each other balloon, a count of how many of its proximity triggers currently overlap
 * this one. Entering adds one and leaving subtracts one. isNeighbour is true only while that count
 * is positive, and it stays false once setLevelLost has been called.
 */
using UnityEngine;
using System.Collections.Generic;

public class balloonProximityScript : MonoBehaviour {

	private Dictionary<GameObject, int> neighbours = new Dictionary<GameObject, int>();
	private bool levelLost = false;

	private void OnTriggerEnter(Collider other) {
		if (other.tag == "ProximityTrigger") {
			addNeighbour(other.transform.parent.gameObject, 1);
		}
	}

	private void OnTriggerExit(Collider other) {
		if (other.tag == "ProximityTrigger") {
			addNeighbour(other.transform.parent.gameObject, -1);
		}
	}

	private void OnTriggerEnter(GameObject other) {
		addNeighbour(other, 1);
	}

	private void OnTriggerExit(GameObject other) {
		addNeighbour(other, -1);
	}

	private void addNeighbour(GameObject other, int count) {
		// Overlaps with this balloon's own trigger are ignored, since that trigger's parent is
		// this balloon.
		if (other == gameObject) {
			return;
		}
		int oldCount;
		// A balloon not seen before counts from zero, so an exit with no matching enter leaves -1.
		neighbours.TryGetValue(other, out oldCount);
		neighbours[other] = oldCount + count;
	}

	public bool isNeighbour(GameObject other) {
		int count;
		return !levelLost && neighbours.TryGetValue(other, out count) && count > 0;
	}

	public void setLevelLost() {
		levelLost = true;
	}
}
