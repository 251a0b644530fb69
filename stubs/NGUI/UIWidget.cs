// Stand-in for NGUI's UIWidget: the base of what NGUI draws; here it only holds its state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
}
