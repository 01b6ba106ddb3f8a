/*
 * Plays the game through its title and PizzaGuy scenes by feeding text commands to Game.Run, then
 * checks the shared static state in Engine, Scenes, SceneManager, Shader and Time. Every test
 * begins with Game.Start, so state left by an earlier test is replaced. Play adds the title click
 * that most tests need first. Cash and sold counts are read as HUD text, and drunks are found by
 * tag among Engine.objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A test a job that the game offers, played through example/'s scenes and commands.</summary>
public class JobTests
{
    /// <summary>
    /// Clicks past the title scene, as TitleClickLoadsTheGame shows, then returns Scenes.player
    /// from the PizzaGuy scene.
    /// </summary>
    internal static PeoplePizzaControl Play()
    {
        Game.Start(2);
        Game.Run("click");
        return Scenes.player;
    }

    /// <summary>
    /// Copies the matches into a list, so counts and indexes stay fixed while later commands spawn
    /// more drunks.
    /// </summary>
    internal static List<GameObject> Drunks() => Engine.objects.Where(o => o.tag == "DrunkAss").ToList();

    [Fact]
    public void TitleClickLoadsTheGame()
    {
        Game.Start(2);
        Game.Run("wait 3");
        Assert.Equal("Title", SceneManager.current);
        Game.Run("click");
        Assert.Equal("PizzaGuy", SceneManager.current);
    }

    [Fact]
    public void EscapeQuitsInEitherScene()
    {
        Game.Start(2);
        Game.Run("esc");
        Assert.True(Engine.quit);
        Play();
        Game.Run("esc");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void KeysWalkAlongTheFacingGlideToAStopAndTheMouseTurns()
    {
        Transform body = Play().transform;
        Game.Run("w 50");
        // Holding w moves the body along +z only, its starting facing, with x staying within 1e-4.
        Assert.True(body.position.z > 1f && Math.Abs(body.position.x) < 1e-4f);
        Game.Run("look 6 0");
        Assert.Equal(90f, body.localEulerAngles.y, 3);
        // A downward push survives 200 waits unchanged, so the horizontal glide is damped to zero
        // while vertical velocity is left as it is.
        body.GetComponent<Rigidbody>().velocity += Vector3.down;
        Game.Run("wait 200");
        Assert.Equal(Vector3.down, body.GetComponent<Rigidbody>().velocity);
        Vector3 stopped = body.position;
        Game.Run("wa 50");
        // After the 90 degree turn, "wa" must move the body by more than one unit in both x and z.
        Assert.True(body.position.x - stopped.x > 1f && body.position.z - stopped.z > 1f);
    }

    [Fact]
    public void PileIsHighlightedOnlyWhileLookedAt()
    {
        Play();
        Game.Run("wait 1");
        // At the start the view rests on the pile, so one wait is enough to swap its material, and
        // turning away restores the default.
        Assert.Equal("highlight", Scenes.pile.material.name);
        Game.Run("look 6 0");
        Assert.Equal("default", Scenes.pile.material.name);
    }

    [Fact]
    public void ClickOnThePileBuysABoxOnAHinge()
    {
        PeoplePizzaControl player = Play();
        Game.Run("click");
        // Cash starts at 50, as HudShowsCashAndSold shows, so one box costs 10.
        Assert.Equal("40", player.numCash.text);
        // The first box hangs on the right side, hinged to the player's own Rigidbody.
        HingeJoint joint = Assert.Single(player.pizzasright).GetComponent<HingeJoint>();
        Assert.Same(player.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.True(player.audioSource.isPlaying);
        Assert.Equal("pickup", player.audioSource.clip.name);
    }

    [Fact]
    public void BoxesSellAtTheMoneySpotAndBringDrunks()
    {
        PeoplePizzaControl player = Play();
        Game.Run("click");
        Game.Run("click");
        List<GameObject> boxes = player.pizzasright.Concat(player.pizzasLeft).ToList();
        Game.Run("w 500");
        // Two buys leave 30, so reaching 70 after selling both means each box sells for 20.
        Assert.Equal("70", player.numCash.text);
        Assert.Equal("2", player.numPizza.text);
        Assert.Equal(0, player.pizzasright.Count + player.pizzasLeft.Count);
        Assert.All(boxes, box => Assert.Null(box.GetComponent<HingeJoint>()));
        Assert.True(player.money.isPlaying);
        Assert.Equal(5 + 8, Drunks().Count);
    }

    internal static PeoplePizzaControl KnockedAfterBuying(int boxes)
    {
        PeoplePizzaControl player = Play();
        for (int i = 0; i < boxes; i++)
            Game.Run("click");
        // The waits let the boxes settle first, then the drunk moved to z = -3 gets 20 waits to
        // hit them.
        Game.Run("wait 30");
        Drunks()[0].transform.position = new Vector3(0f, 0f, -3f);
        Game.Run("wait 20");
        return player;
    }

    [Fact]
    public void DrunkKnocksTheBoxesOff()
    {
        PeoplePizzaControl player = KnockedAfterBuying(1);
        Assert.Empty(player.pizzasright);
        Assert.Equal("40", player.numCash.text);
        Assert.Equal("drop", player.audioSource.clip.name);
    }

    [Fact]
    public void BrokeAndEmptyHandedLoadsTheGameAgain()
    {
        // Five boxes at 10 each spend all 50, and losing them leaves nothing to sell, so the scene
        // reloads with a new player and 50 cash.
        PeoplePizzaControl player = KnockedAfterBuying(5);
        Assert.NotSame(player, Scenes.player);
        Assert.Equal("50", Scenes.player.numCash.text);
    }

    [Fact]
    public void HudShowsCashAndSold()
    {
        PeoplePizzaControl player = Play();
        Game.Run("wait 1");
        Assert.Equal(("50", "0"), (player.numCash.text, player.numPizza.text));
    }

    [Fact]
    public void DrunksWanderFacingTheirWayAndChaseAPizzaCarrierWithATaunt()
    {
        Play();
        Game.Run("wait 1");
        var drunk = Drunks()[0].GetComponent<DrunkAssMovement>();
        Rigidbody body = drunk.rigidBody;
        body.transform.position = new Vector3(10f, 0f, 0f);
        Game.Run("wait 30");
        Vector3 heading = body.velocity;
        Assert.Equal(0f, heading.y);
        // The wander speed lies between force.x and force.y with no vertical part, and the drunk
        // faces where it moves.
        Assert.InRange(heading.magnitude, drunk.force.x, drunk.force.y);
        Assert.True(Vector3.Angle(body.transform.forward, heading) < 1f);
        // Resetting the drunk to x = 10 each wait keeps its start fixed until the heading changes,
        // and the Time.time limit of 20 bounds the loop.
        while (body.velocity == heading && Time.time < 20f)
        {
            body.transform.position = new Vector3(10f, 0f, 0f);
            Game.Run("wait 1");
        }
        Assert.InRange(Time.time, 1f, 15.1f);

        // After a click buys a box, a drunk placed at z = -4 moves along +z at full force.y and
        // plays its taunt.
        Game.Run("click");
        body.transform.position = new Vector3(0f, 0f, -4f);
        Game.Run("wait 1");
        Assert.Equal(Vector3.forward * drunk.force.y, body.velocity);
        Assert.True(drunk.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("taunt", drunk.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void SpawnerFillsTheAreaAndAddsDrunks()
    {
        Play();
        Game.Run("wait 1");
        DrunkAssSpawner spawner = Scenes.spawner;
        // Right after the start, the counts match the spawner's fields, and Spawn(4) adds exactly
        // four more drunks.
        Assert.Equal(spawner.numDrunks, Drunks().Count);
        var trees = Engine.objects.Where(o => o.name == "Tree(Clone)").ToList();
        Assert.Equal(spawner.numTrees, trees.Count);
        Assert.Equal(spawner.numBottles, Engine.objects.Count(o => o.name == "Bottle(Clone)"));
        Assert.All(trees, tree => Assert.InRange(tree.transform.localScale.x, 0.5f, 1.5f));
        Assert.All(trees, tree => Assert.InRange(Math.Abs(tree.transform.position.x), 0f, spawner.cubeSize.x));
        spawner.Spawn(4);
        Assert.Equal(spawner.numDrunks + 4, Drunks().Count);
    }

    [Fact]
    public void PartyLightFadesToNewHuesOfTheSameSaturationAndValue()
    {
        Play();
        Color.RGBToHSV(Scenes.partyLight.color, out _, out float saturation, out float value);
        var hues = new HashSet<float>();
        // Only samples that match the first colour's saturation and value within 1e-4 count, so
        // in-between fade colours are ignored.
        for (int i = 0; i < 200; i++)
        {
            Game.Run("wait 1");
            Color.RGBToHSV(Scenes.partyLight.color, out float h, out float s, out float v);
            if (Math.Abs(s - saturation) < 1e-4f && Math.Abs(v - value) < 1e-4f)
                hues.Add(h);
        }
        // At least three distinct hues across 200 waits show that the light moves on to new
        // colours.
        Assert.True(hues.Count >= 3);
    }

    [Fact]
    public void ShaderGlobalsTakeTheShadowTintAndClip()
    {
        Play();
        // Overwriting _ShadowClip before a wait shows that the helper writes its ShadowTint and
        // ShadowClip back into the shader globals.
        Shader.SetGlobalFloat("_ShadowClip", -1f);
        Game.Run("wait 1");
        ShaderHelper helper = Engine.objects.Select(o => o.GetComponent<ShaderHelper>()).Single(h => h != null);
        Assert.Equal(helper.ShadowTint, Shader.GetGlobalColor("_ShadowCol"));
        Assert.Equal(helper.ShadowClip, Shader.GetGlobalFloat("_ShadowClip"));
    }
}
