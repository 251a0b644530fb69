using Xunit;
public class SmokeTests
{
	[Fact]
	public void BootShowsWarning()
	{
		TestGame.Boot();
		Assert.Contains("WarningUI(Clone)", TestGame.Do("show"));
	}
}
