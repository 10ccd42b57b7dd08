using UnityEngine;
using Xunit;

public class LevelEndTests : EngineTest
{
    [Fact]
    public void GameCompleteSavesTheLevelHidesTheListedObjectsAndShowsTheCompletePanel()
    {
        PlayerPrefs.SetInt("LevelSelected", 3);
        var handler = Add<GameOverAndCompleteHandler>(Obj("Handler"));
        GameObject hud = Obj("Hud"), joystick = Obj("Joystick");
        GameObject panels = Obj("Panels", null, false);
        handler.GameComplete = Obj("Complete", panels, false);
        handler.GameOver = Obj("Over", panels, false);
        handler.RateUsPanel = Obj("RateUs");
        handler.GameObjectsWhichYouWantTo_Disable = new[] { hud, joystick, null };
        EngineHost.Step();

        GameOverAndCompleteHandler.Instance.GameCompleteFunc();

        Assert.Equal(1, PlayerPrefs.GetInt("Level3Completed"));
        Assert.False(hud.activeSelf);
        Assert.False(joystick.activeSelf);
        Assert.True(handler.GameComplete.activeInHierarchy);
        Assert.False(handler.GameOver.activeSelf);
    }
}
