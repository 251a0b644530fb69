// Stand-in for NGUI's UIPanel: the container that draws widgets; nothing to hold here.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
