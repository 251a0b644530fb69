using UnityEngine;

public class CEftGetArtifact : MonoBehaviour {
	public UILabel artifactName;
	public UI2DSprite icon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Sets the name and icon together, so the label and sprite show the same artifact.
	/// </summary>
	public void SetArtifactData(string _name, Sprite _icon){
		SetArtifactName (_name);
		SetArtifactIcon (_icon);
	}
	void SetArtifactName(string _name){
		artifactName.text = _name;
	}
	void SetArtifactIcon(Sprite _icon){
		icon.sprite2D = _icon;
	}
}
