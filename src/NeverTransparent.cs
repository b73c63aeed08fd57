/*
 * Marker component: CameraControl never fades objects that carry it.
 */
using UnityEngine;

public class NeverTransparent : MonoBehaviour {

	

}
