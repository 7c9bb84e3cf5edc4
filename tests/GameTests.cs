using UnityEngine;
using Xunit;

/// <summary>The game through the example's scene and the stand-in engine's frames and keys.</summary>
public class GameTests
{
    static GameObject Player => GameObject.Find("Player");
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    [Fact]
    public void FirstEnterHidesTheGuideAndTheSecondStartsTheGame()
    {
        Scene.Build();
        Scene.Run("RightArrow 5");
        Assert.Contains("GUIDE", Scene.Show());
        Assert.Equal(0, Player.transform.position.x);
        Scene.Run("Return");
        Assert.DoesNotContain("GUIDE", Scene.Show());
        Assert.Contains("PRESS ENTER TO START", Scene.Show());
        Scene.Run("Return");
        Assert.Contains("\nARRIVED CHILD: 0\nHITED CHILD: 0\nLEVEL1\n", Scene.Show());
        Assert.DoesNotContain("PRESS ENTER TO START", Scene.Show());
        Scene.Run("RightArrow 5");
        Assert.True(Player.transform.position.x > 1);
        Scene.Run("42");
        Assert.Empty(Tagged("Car"));
        Scene.Run("1");
        Assert.Single(Tagged("Car"));
    }
}
