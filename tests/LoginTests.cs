using UnityEngine;

public class LoginTests
{
	[Fact]
	public void StartReachesTheLoginScreenWithTheTablesLoaded()
	{
		using Game game = new Game();
		Assert.True(TableManager.GetInst().tableCheck());
		Assert.Equal(26, TableManager.GetInst().ciList.Count);
		Assert.Equal("업데이트가 필요합니다. [sub](v1.0)", Game.Get<LoginScreen>().updateLabel.text);
	}
}
