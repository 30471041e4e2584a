/*
 * Plays scripted command lines through Program and then checks the positions, flags, sprites and
 * levels the game scripts leave behind. Play rebuilds the whole scene, and Then continues the same
 * play, so every test starts from the same state. The engine stub keeps its state in static
 * fields, so the assembly attribute below runs the tests one at a time. Each run frame lasts 0.1
 * seconds, and the expected numbers below follow from that.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Holds UpArrow for one frame, releases it and reports a collision with Piso; tests that start
    /// from this state expect the character to walk at once.
    /// </summary>
    private static readonly string[] Landed = { "keys UpArrow", "run 1", "keys", "run 1", "hit player Piso" };

    private static void Play(params string[] lines)
    {
        Program.Build();
        Then(lines);
    }

    private static void Then(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>
    /// Throws NullReferenceException for a destroyed object, because Find no longer sees it; tests
    /// check destroyed objects with GameObject.Find directly.
    /// </summary>
    private static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    private static Vector3 At(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// A flag that was never set reads false.
    /// </summary>
    private static bool Flag(string name, string flag) => Get<Animator>(name).GetBool(flag);

    private static string Sprite(string name) => Get<SpriteRenderer>(name).sprite?.name;

    [Fact]
    public void CharacterFallsOnAnyKeyAndWalksOnlyAfterLanding()
    {
        Play("run 1");
        Assert.False(Get<Rigidbody>("player").useGravity);
        Then("keys RightArrow", "run 3");
        Assert.True(Get<Rigidbody>("player").useGravity);
        // Holding RightArrow before any landing leaves x unchanged.
        Assert.Equal(-31.1, At("player").x, 3);
        Then("hit player Caja", "run 5");
        Assert.Equal(0.4627, GameObject.Find("player").transform.localScale.x, 4);
        // After the hit on Caja, five frames move x by 2, from -31.1 to -29.1. That is 4 units a
        // second, the velocidad Build sets, over 0.5 seconds.
        Assert.Equal(-29.1, At("player").x, 3);
    }

    [Fact]
    public void CharacterWalksFacingTheWayHeld()
    {
        Play(Landed);
        // Walks right for five frames and then left for five, so x returns to where it started.
        foreach (var (key, x, flipped) in new[] { ("RightArrow", -29.1, false), ("LeftArrow", -31.1, true) })
        {
            Then("keys " + key, "run 5");
            Assert.Equal(x, At("player").x, 3);
            Assert.True(Flag("player", "caminar"));
            Assert.Equal(flipped, Get<SpriteRenderer>("player").flipX);
            Then("keys", "run 1");
            Assert.False(Flag("player", "caminar"));
        }
    }

    [Fact]
    public void CharacterJumpsOnlyAfterPared2AndOncePerLanding()
    {
        Play(Landed);
        Then("keys UpArrow", "run 1");
        Assert.Equal(0, Get<Rigidbody>("player").velocity.y);
        Then("keys", "enter player Pared2", "keys UpArrow", "run 1");
        Assert.Equal(7, Get<Rigidbody>("player").velocity.y);
        Assert.True(Flag("player", "saltar"));
        Then("keys", "run 1", "keys UpArrow", "run 1");
        // A jump pressed before landing again leaves the velocity at 7.
        Assert.Equal(7, Get<Rigidbody>("player").velocity.y);
        Then("hit player Piso", "keys", "run 1", "keys UpArrow", "run 1");
        // The stub never resets velocity, so the second jump adds 7 to the 7 already there, giving
        // 14.
        Assert.Equal(14, Get<Rigidbody>("player").velocity.y);
    }

    [Fact]
    public void CharacterCarriesKosoUntilTheNextSpace()
    {
        Play(Landed);
        Then("stay player coso", "keys Space", "run 1");
        Assert.Same(GameObject.Find("player").transform, GameObject.Find("koso").transform.parent);
        // While carried, koso sits one unit lower on z than the player.
        Assert.Equal(At("player") + new Vector3(0, 0, -1), At("koso"));
        Then("keys", "run 1", "keys RightArrow", "run 5");
        Assert.Equal(-29.1, At("koso").x, 3);
        // The next Space press drops koso, so walking afterwards leaves it at -29.1.
        Then("keys Space", "run 1", "keys", "run 1", "keys RightArrow", "run 5");
        Assert.Null(GameObject.Find("koso").transform.parent);
        Assert.Equal(-29.1, At("koso").x, 3);
        Then("stay player coso", "keys Space", "run 1");
        Assert.Same(GameObject.Find("player").transform, GameObject.Find("koso").transform.parent);
    }

    [Fact]
    public void CharacterChangesScreenThroughTheWalls()
    {
        Play(Landed);
        Then("enter player Pared4");
        // Entering Pared4 moves both the player and the camera to the next screen at once, with no
        // frame run.
        Assert.Equal(69.4, At("player").x, 3);
        Assert.Equal(75.6, At("camara").x, 3);
        Then("enter player Pared8", "keys RightArrow", "run 3");
        Assert.Equal(69.4, At("player").x, 3);
        Then("keys", "run 1", "enter player Pared1");
        // Pared1 puts the player back at its Build position and scale, with gravity off and the
        // cayendo flag on.
        Assert.Equal(new Vector3(-31.1f, 4.0f, -1.372343f), At("player"));
        Assert.Equal(-31.1, At("camara").x, 3);
        Assert.False(Get<Rigidbody>("player").useGravity);
        Assert.True(Flag("player", "cayendo"));
        Assert.Equal(0.1812714, GameObject.Find("player").transform.localScale.x, 6);
        // Holding UpArrow keeps gravity off for five frames; it comes on within the next six.
        Then("keys UpArrow", "run 5");
        Assert.False(Get<Rigidbody>("player").useGravity);
        Then("run 6");
        Assert.True(Get<Rigidbody>("player").useGravity);
    }

    [Fact]
    public void MoleWalksAfterPared2ThenRisesAndGoesOff()
    {
        Play("run 1", "enter player Pared2", "run 15");
        Assert.True(Flag("topo", "Llego"));
        Assert.Equal(47.2, At("topo").x, 3);
        Assert.Equal(-2, At("topo").y, 3);
        // Tracks the highest y over 15 frames, to check that the mole rose and then came back down
        // while moving on past x 49.
        var top = -2f;
        for (var frame = 0; frame < 15; frame++)
        {
            Then("run 1");
            top = System.Math.Max(top, At("topo").y);
        }
        Assert.InRange(top, -0.85, -0.65);
        Assert.True(At("topo").y < top);
        Assert.True(At("topo").x > 49);
    }

    [Fact]
    public void PersonajeWalksJumpsOncePerLandingOnPisoAndCarriesKoso2()
    {
        Play("keys RightArrow", "run 5");
        // Personaje starts at the origin, so five frames at 4 units a second bring x to 2.
        Assert.Equal(2, At("personaje").x, 3);
        Then("keys UpArrow", "run 1", "keys", "run 1", "hit personaje Piso", "keys UpArrow", "run 1");
        Assert.Equal(7, Get<Rigidbody>("personaje").velocity.y);
        // A collision with lowercase piso also counts as a landing, so the next jump adds to the
        // velocity again, giving 14.
        Then("keys", "run 1", "hit personaje piso", "keys UpArrow", "run 1");
        Assert.Equal(14, Get<Rigidbody>("personaje").velocity.y);
        Then("keys", "run 1", "stay personaje coso", "keys Space", "run 1");
        Assert.Same(GameObject.Find("personaje").transform, GameObject.Find("koso2").transform.parent);
        Then("keys", "run 1", "keys Space", "run 1");
        Assert.Null(GameObject.Find("koso2").transform.parent);
    }

    [Fact]
    public void RocaCracksWithEachPlayerHitAndGoesAfterTheFourth()
    {
        Play("hit roca Piso", "run 1");
        Assert.Null(Sprite("roca"));
        for (var stage = 1; stage <= 4; stage++)
        {
            // Each hit from the player moves the rock to its next sprite, from e1 to e4; the hit
            // from Piso changes nothing.
            Then("hit roca player", "run 1");
            Assert.Equal("e" + stage, Sprite("roca"));
        }
        // After the fourth hit the rock still exists 13 frames later and is gone two frames after
        // that.
        Then("run 13");
        Assert.NotNull(GameObject.Find("roca"));
        Then("run 2");
        Assert.Null(GameObject.Find("roca"));
    }

    [Fact]
    public void CuboFitsOnEncaja()
    {
        Play("hit cubo Piso");
        Assert.Null(Sprite("cubo"));
        Then("hit cubo Encaja");
        Assert.Equal("segundo", Sprite("cubo"));
        Assert.Equal("stage2", Sprite("stage"));
    }

    [Fact]
    public void FileteCooksOnTheFireAndOnlyCookedIsEaten()
    {
        // Time on the fire before the filete leaves it does not count, so the filete ends up raw
        // and the pollo does not eat it.
        Play("stay filete Fuego", "run 25", "exit filete Fuego", "run 30", "enter filete pollo");
        Assert.Equal(0, Get<Filete>("filete").count);
        Assert.False(Get<Filete>("filete").cocido);
        Assert.False(Flag("pollo", "comio"));
        for (var frame = 1; frame <= 45; frame++)
        {
            Then("stay filete Fuego", "run 1");
            // The filete counts as cooked only from the 41st frame in a row on the fire.
            Assert.Equal(frame > 40, Get<Filete>("filete").cocido);
        }
        Assert.Equal("re2", Sprite("filete"));
        Then("enter filete pollo");
        Assert.False(Get<SpriteRenderer>("filete").enabled);
        Assert.True(Flag("pollo", "comio"));
        Assert.Equal(0.3002363, GameObject.Find("pollo").transform.localScale.x, 6);
        // The credi level loads more than 15 but at most 25 frames after the pollo eats.
        Then("run 15");
        Assert.Null(Application.loadedLevelName);
        Then("run 10");
        Assert.Equal("credi", Application.loadedLevelName);
    }

    [Fact]
    public void GameManagerRaisesAndWrapsTheLayers()
    {
        // The starting heights from Build are 18, -5, 25 and -11. After five frames rocas2, rocas3
        // and rocas4 have risen by 1.5, 0.5 and 0.5, while rocas1 is already far below its start.
        Play("run 5");
        Assert.Equal(-28.7, At("rocas1").y, 3);
        Assert.Equal(-3.5, At("rocas2").y, 3);
        Assert.Equal(25.5, At("rocas3").y, 3);
        Assert.Equal(-10.5, At("rocas4").y, 3);
        Then("run 7");
        // Seven frames later rocas3 has also dropped far below its start, to near -47.
        Assert.InRange(At("rocas3").y, -47, -46.7);
    }

    [Fact]
    public void CreditosScrollAndRStartsEscena1()
    {
        Play("run 10");
        // Creditos starts at the origin and rises to y 1 in ten frames.
        Assert.Equal(1, At("creditos").y, 3);
        Assert.Null(Application.loadedLevelName);
        Then("keys R", "run 1");
        Assert.Equal("Escena1", Application.loadedLevelName);
    }

    [Fact]
    public void TopoWalksOnlyWhileConta1IsOne()
    {
        Play("run 5");
        Assert.Equal(45, At("topo").x, 3);
        // The set command writes conta1 by reflection; once it is 1, the mole moves one unit in
        // five frames.
        Then("set topo conta1 1", "run 5");
        Assert.Equal(46, At("topo").x, 3);
    }
}
