/*
 * A MonoBehaviour with an empty Start, so it adds no behaviour.
 */
using UnityEngine;

public class OneSignalService : MonoBehaviour {

	void Start () {
	}
}
