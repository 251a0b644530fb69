using UnityEngine;

// a hit point bar: its first child is the bar, scaled along x by the rate left
public class CGaugeBase : MonoBehaviour
{
	public void UpdateGauge( float rate )
	{
		Transform bar = transform.GetChild( 0 );
		Vector3 scale = bar.localScale;
		scale.x = Mathf.Clamp01( rate );
		bar.localScale = scale;
	}
}
