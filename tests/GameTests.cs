using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each job of the game, through the example's scene and the stand-in engine's frames and keys.</summary>
public class GameTests
{
    static GameManager Game => Object.FindObjectOfType<GameManager>();
    static GameObject Player => GameObject.Find("Player");
    static GameObject Barrier => GameObject.Find("Barrier");
    static SpawnManager Spawner => Object.FindObjectOfType<SpawnManager>();
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    static void StartGame()
    {
        Scene.Build();
        Scene.Run("Return");
        Scene.Run("Return");
    }

    /// <summary>The scene after its first frame, in which the game manager's Start clears the road.</summary>
    static void Load()
    {
        Scene.Build();
        Scene.Run("1");
    }

    static GameObject Kid(float x) => Copy(Spawner.kidPrefabs[0], x, 2.5f);
    static GameObject Car(float x, float z) => Copy(Spawner.carPrefabs[0], x, z);
    static GameObject Copy(GameObject prefab, float x, float z) =>
        Object.Instantiate(prefab, new Vector3(x, 0, z), prefab.transform.rotation);

    /// <summary>Ten kids in lane 20.5 that a car there runs into within 13 frames.</summary>
    static GameObject CarIntoTenKids()
    {
        for (var i = 0; i < 10; i++)
            Kid(20.5f);
        return Car(20.5f, 7);
    }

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

    [Fact]
    public void PlayerWalksAlongTheRoadAndHaltsAQuarterSecondOnQOrW()
    {
        StartGame();
        var animator = Player.GetComponent<Animator>();
        var player = Player.transform;
        Scene.Run("RightArrow 10");
        Assert.Equal(2.6, player.position.x, 3);
        Assert.Equal(1, player.forward.x, 3);
        Assert.False(animator.GetBool("walk"));
        Scene.Run("Q");
        Scene.Run("RightArrow 5");
        Assert.Equal(2.6, player.position.x, 3);
        Scene.Run("6");
        Scene.Run("W");
        Scene.Run("RightArrow 10");
        Assert.Equal(2.6, player.position.x, 3);
        Engine.Frame(KeyCode.RightArrow);
        Engine.Frame(KeyCode.RightArrow);
        Assert.True(animator.GetBool("walk"));
        Assert.Equal(2.86, player.position.x, 3);
    }

    [Fact]
    public void ZoneFollowsThePlayerAndFlashesGreenOnWAndRedOnQ()
    {
        StartGame();
        var zone = Object.FindObjectOfType<ControlSpace>();
        var grey = new Color(0.6f, 0.6f, 0.6f, 0.3f);
        Scene.Run("RightArrow 10");
        Assert.Equal(new Vector3(Player.transform.position.x, 0.2f, -2.5f), zone.transform.position);
        Scene.Run("W");
        Scene.Run("10");
        Assert.Equal(new Color(0, 0.5f, 0, 0.3f), zone.material.color);
        Scene.Run("2");
        Assert.Equal(grey, zone.material.color);
        Scene.Run("Q");
        Scene.Run("10");
        Assert.Equal(new Color(0.5f, 0, 0, 0.3f), zone.material.color);
        Scene.Run("2");
        Assert.Equal(grey, zone.material.color);
    }

    [Fact]
    public void CarsComeEveryTwoSecondsInALaneAndKidGroupsOnlyWhileFewerThanFourAreAbout()
    {
        StartGame();
        var waiting = Enumerable.Range(0, 4).Select(_ => Kid(60)).ToList();
        Scene.Run("49");
        var car = Assert.Single(Tagged("Car"));
        Assert.Equal(90, car.transform.position.z);
        Assert.Equal(4, Tagged("kid").Length);
        Scene.Run("99");
        Assert.Single(Tagged("Car"));
        Scene.Run("1");
        Assert.Equal(2, Tagged("Car").Length);
        waiting.ForEach(kid => Object.Destroy(kid));
        Scene.Run("300");
        var group = Tagged("kid").Select(kid => kid.transform.position).ToList();
        Assert.InRange(group.Count, 2, 4);
        Assert.Equal(group.Select((_, i) => new Vector3(25.5f + 2 * i, 0, 2.5f)), group);
        Assert.All(Tagged("Car"), c => Assert.Contains(c.transform.position.x, new[] { -3.7f, 3.2f, 13.7f, 20.5f }));
    }

    [Fact]
    public void QStopsAndWReleasesOnlyKidsInTheZoneAndArrivalsAreCounted()
    {
        StartGame();
        var inside = Kid(1.5f).transform;
        var ahead = Kid(-2.5f);
        Scene.Run("Q");
        Assert.Equal(1.44, inside.position.x, 3);
        Assert.Equal(-2.62, ahead.transform.position.x, 3);
        Assert.Equal(2.5, ahead.transform.position.z, 3);
        Scene.Run("13");
        Scene.Run("RightArrow 20");
        Scene.Run("W");
        Assert.Equal(1.44, inside.position.x, 3);
        Scene.Run("13");
        Scene.Run("LeftArrow 20");
        Scene.Run("W");
        Assert.True(inside.position.x < 1.4f);
        Scene.Run("70");
        Assert.True(ahead == null);
        Assert.Contains("ARRIVED CHILD: 1", Scene.Show());
    }

    [Fact]
    public void AKidThatWalksIntoAStoppedKidStopsTwoBehindIt()
    {
        Load();
        var front = Kid(1).transform;
        var behind = Kid(3.5f).transform;
        Scene.Run("Q");
        Scene.Run("40");
        Assert.Equal(front.position.x + 2, behind.position.x, 3);
    }

    [Fact]
    public void CarsDriveDownTheRoadLaunchKidsAndFallOffItsEnd()
    {
        Load();
        var car = Car(20.5f, 8);
        var kid = Kid(21);
        var leaving = Car(-3.7f, -8);
        Scene.Run("10");
        Assert.Equal(6.4, car.transform.position.z, 3);
        Scene.Run("10");
        Assert.True(kid.transform.position.y > 0);
        Assert.True(leaving.transform.position.y < 0);
        Assert.Equal("HITED CHILD: 1", Game.hitedChildText.text);
        Scene.Run("24");
        Assert.True(kid == null && leaving == null && car != null);
        Scene.Run("25");
        Assert.True(car == null);
    }

    [Fact]
    public void BarrierIsCarriedAndSetDownNearThePlayerAndWearsOutAfterThreeCars()
    {
        StartGame();
        var barrier = Barrier;
        Scene.Run("Space");
        Scene.Run("RightArrow 10");
        Assert.Equal(new Vector3(Player.transform.position.x, 0.4f, -3.5f), barrier.transform.position);
        var passing = Car(3.2f, 0);
        Scene.Run("30");
        Assert.True(passing.GetComponent<carController>().enabled && passing.transform.position.z < -4);
        Scene.Run("Space");
        Assert.Equal(0.2f, barrier.transform.position.y);
        Scene.Run("RightArrow 10");
        Scene.Run("Space");
        Assert.Equal(new Vector3(2.6f, 0.2f, -3.5f), barrier.transform.position);
        var cars = new[] { 0, 6, 12 }.Select(z => Car(3.2f, z)).ToList();
        Scene.Run("10");
        Assert.True(cars[0].transform.position.y > 0 && !cars[0].GetComponent<carController>().enabled);
        Scene.Run("100");
        Assert.True(cars.All(c => c == null) && barrier == null);
    }

    [Fact]
    public void ArrivalsScoreTheLevelPlusOneAndEveryFifthRaisesTheLevelAndTheCarsSpeed()
    {
        Load();
        for (var i = 0; i < 5; i++)
            Kid(-10);
        Kid(-9);
        Scene.Run("30");
        Assert.Equal("LEVEL2", Game.levelText.text);
        var car = CarIntoTenKids();
        Scene.Run("5");
        Assert.Equal(5.7, car.transform.position.z, 3);
        Scene.Run("5");
        Assert.Equal("GAME OVER! YOUR SCORE: [7]", Game.gameOverText.text);
    }

    [Fact]
    public void TenHitKidsClearTheRoadRemoveThePlayerAndStopTheBarrier()
    {
        StartGame();
        Scene.Run("RightArrow 10");
        CarIntoTenKids();
        Scene.Run("15");
        Assert.Empty(Tagged("kid"));
        Assert.Empty(Tagged("Car"));
        Assert.True(Player == null);
        Assert.False(Barrier.GetComponent<BarrierController>().enabled);
        Assert.Equal(2.6, Object.FindObjectOfType<ControlSpace>().transform.position.x, 3);
        var log = new StringWriter();
        System.Console.SetError(log);
        Scene.Run("30");
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void EscapeEndsTheRun()
    {
        var screen = new StringWriter();
        System.Console.SetIn(new StringReader("Escape\nReturn\n"));
        System.Console.SetOut(screen);
        Program.Main();
        Assert.True(Engine.Quit);
        Assert.Contains("GUIDE", screen.ToString());
    }
}
