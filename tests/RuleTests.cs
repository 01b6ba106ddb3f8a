/*
 * Checks single rules of the PizzaGuy scene: each test begins with Play, from JobTests, which
 * returns the player's PeoplePizzaControl, then drives the scene with Game.Run, sets positions,
 * forces or fields between runs and reads the components back. Vector3 results are compared with
 * Vector3 equality, which allows an error of about 1e-5.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void BoxesGoRightThenLeftStackedAndNoneAtCashZero()
    {
        PeoplePizzaControl player = Play();
        for (int i = 0; i < 6; i++)
            Game.Run("click");
        Assert.Equal(("0", 3, 2), (player.numCash.text, player.pizzasright.Count, player.pizzasLeft.Count));
        // Boxes alternate right then left, each side rising 0.15 per box: box 0 right at 0.15, box
        // 1 left at 0.15, box 2 right at 0.30, box 4 right at 0.45.
        for (int i = 0; i < 5; i++)
            Assert.Equal((i % 2 == 0 ? player.pizzaSpotRight : player.pizzaSpotLeft).position + Vector3.up * 0.15f * (i / 2 + 1),
                (i % 2 == 0 ? player.pizzasright : player.pizzasLeft)[i / 2].transform.position);
    }

    [Fact]
    public void NothingSellsBeyondMoneyDistance()
    {
        PeoplePizzaControl player = Play();
        Game.Run("click");
        // 3.1 units behind the money on z, 0.1 past a moneyDistance of 3; the later step of 0.2
        // forward leaves 2.9.
        player.transform.position = player.money.transform.position + Vector3.back * (player.moneyDistance + 0.1f);
        Game.Run("wait 1");
        Assert.Equal("0", player.numPizza.text);
        player.transform.position += Vector3.forward * 0.2f;
        Game.Run("wait 1");
        Assert.Equal("1", player.numPizza.text);
    }

    [Fact]
    public void SpawnStopsAtMaxDrunksEvenPartWay()
    {
        Play();
        Game.Run("wait 1");
        Scenes.spawner.Spawn(100);
        Assert.Equal(Scenes.spawner.maxDrunks, Drunks().Count);
        Scenes.spawner.Spawn(1);
        Assert.Equal(Scenes.spawner.maxDrunks, Drunks().Count);
    }

    [Fact]
    public void DrunkChasesOnlyAPizzaCarrierWithinReachAndTauntsOnceAnApproach()
    {
        Play();
        Game.Run("wait 1");
        var drunk = Drunks()[0].GetComponent<DrunkAssMovement>();
        AudioSource voice = drunk.GetComponent<AudioSource>();
        drunk.force = new Vector2(1f, 1f);
        // The velocity expected from chasing along +z at speed force.y.
        Vector3 chase = Vector3.forward * drunk.force.y;
        drunk.transform.position = new Vector3(0f, 0f, -3f);
        Game.Run("wait 1");
        Assert.NotEqual(chase, drunk.rigidBody.velocity);
        Game.Run("click");
        // Now carrying a box, but 0.1 beyond playerDistance.
        drunk.transform.position = new Vector3(0f, 0f, -drunk.playerDistance - 0.1f);
        Game.Run("wait 1");
        Assert.NotEqual(chase, drunk.rigidBody.velocity);
        Assert.False(voice.isPlaying);
        drunk.transform.position = new Vector3(0f, 0f, -4f);
        Game.Run("wait 1");
        Assert.True(voice.isPlaying);
        // 40 frames are 0.8 seconds, beyond the 0.5-second taunt clip, so silence here means no
        // second taunt on this approach.
        Game.Run("wait 40");
        Assert.Equal(chase, drunk.rigidBody.velocity);
        Assert.False(voice.isPlaying);
    }

    [Fact]
    public void DrunkIsPushedUpOnlyBelowItsSpawnHeightAndBothFeetArePulledDown()
    {
        Play();
        Game.Run("wait 1");
        var drunk = Drunks()[0].GetComponent<DrunkAssMovement>();
        // Separate bodies replace the one Rigidbody the prefab shares among body, head and feet,
        // so each part's velocity can be read apart.
        drunk.head = new GameObject("Head").AddComponent<Rigidbody>();
        drunk.leftFoot = new GameObject("LeftFoot").AddComponent<Rigidbody>();
        drunk.rightFoot = new GameObject("RightFoot").AddComponent<Rigidbody>();
        drunk.transform.position = new Vector3(10f, drunk.originalY + 0.1f, 0f);
        Game.Run("wait 1");
        Assert.Equal(0f, drunk.rigidBody.velocity.y);
        // With mass 1 and no gravity, one frame of force F gives a velocity of F times
        // fixedDeltaTime.
        Vector3 pull = Vector3.down * drunk.downForce * Time.fixedDeltaTime;
        Assert.Equal(pull, drunk.leftFoot.velocity);
        Assert.Equal(pull, drunk.rightFoot.velocity);
        Assert.Equal(pull * -2f, drunk.head.velocity);
        drunk.transform.position = new Vector3(10f, drunk.originalY - 0.1f, 0f);
        Game.Run("wait 1");
        Assert.Equal(drunk.upForce * Time.fixedDeltaTime, drunk.rigidBody.velocity.y, 5);
    }

    [Fact]
    public void PitchStaysWithinItsLimitsInEachRotationMode()
    {
        Player player = Play().GetComponent<Player>();
        player.axes = Player.RotationAxes.MouseX;
        Game.Run("look 2 10");
        Assert.Equal(new Vector3(0f, 30f, 0f), player.transform.localEulerAngles);
        player.axes = Player.RotationAxes.MouseY;
        Game.Run("look 2 -20");
        // The yaw is expected to stay at 30 from the first look.
        Assert.Equal(new Vector3(-player.minimumY, 30f, 0f), player.transform.localEulerAngles);
        player.axes = Player.RotationAxes.MouseXAndY;
        Game.Run("look 2 10");
        // The stub's Euler angles lie in 0..360, so a pitch of -maximumY reads as 360 - maximumY.
        Assert.Equal(new Vector3(360f - player.maximumY, 60f, 0f), player.transform.localEulerAngles);
    }

    [Fact]
    public void SpeedStaysAtMostMaxForce()
    {
        PeoplePizzaControl player = Play();
        player.GetComponent<Player>().force = 1000f;
        Game.Run("wd 5");
        Assert.Equal(player.GetComponent<Player>().maxForce, player.GetComponent<Rigidbody>().velocity.magnitude, 4);
    }
}
