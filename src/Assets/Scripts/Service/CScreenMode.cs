/// <summary>
/// A screen mode that shows its UiMode on Init, hides the banner on Close, and saves progress on
/// every Pause call, whether pausing or resuming.
/// </summary>
public class CScreenMode : CModeObject
{
	public CUiManager uiManager;
	public UiMode screen;

	#region [ parent ]
	public override void Init()
	{
		uiManager.SetUI(screen);
	}

	public override void Close()
	{
		CADManager.mode = enumBannerMode.none;
	}

	public override void Pause(bool isPause)
	{
		CCommon.Save();
	}
	#endregion // [ parent ]
}
