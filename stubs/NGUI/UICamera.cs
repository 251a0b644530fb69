// Stand-in for NGUI's UICamera: the object under the touch, set by the host when it taps.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
}
