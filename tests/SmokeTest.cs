using Xunit;

public class SmokeTest : World
{
	[Fact]
	public void RunBegins()
	{
		DODGameController game = StartRun();
		Assert.NotNull(DriveOrDie.mission);
	}
}
