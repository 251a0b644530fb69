// Stand-in for NGUI's UIGrid: lays its active children out in one column, cellHeight apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	const float cellHeight = 100f;

	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3(0, -cellHeight * n, 0);
			n++;
		}
	}
}
