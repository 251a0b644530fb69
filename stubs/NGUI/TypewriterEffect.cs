// Stand-in for NGUI's TypewriterEffect: the label's text shows whole at once; the speed is only kept.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	/// <summary>
	/// Empty in this stub; NGUI's restarts the typing from the start.
	/// </summary>
	public void ResetToBeginning()
	{
	}
}
