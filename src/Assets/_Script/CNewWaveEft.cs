/*
 * Shows the stage banner as a localized word for stage followed by the number, with English as the
 * fallback.
 */
using UnityEngine;

public class CNewWaveEft : MonoBehaviour {
	
	public UILabel wave;
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void SetText(int _wave)
	{
		string stageTxt = "STAGE ";
		
		if(CCommon.language == enumLanguage.korean)
		{
			stageTxt = "스테이지 ";
		}
		else if(CCommon.language == enumLanguage.japanese)
		{
			stageTxt = "ステージ ";
		}
		
		wave.text = stageTxt + _wave;
	}
}
