/*
 * Drives the host the way its console loop does and checks the objects its printed screen would
 * show. Each test starts from a freshly built menu that has stepped one frame, so Awake and Start
 * have already run; Game() swaps in the game scene the same way. Lines passed to Host.Play hold
 * frame counts, axes, held buttons and click: calls, and lookups go through GameObject.Find, which
 * sees only active, non-prefab objects of the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one class, so the tests run one at a time.
public class GameTests {
    /// <summary>
    /// Time scale and the quit flag are static and outlive a test, so both are reset before
    /// rebuilding.
    /// </summary>
    public GameTests() {
        (Time.timeScale, Application.quit) = (1, false);
        Host.Build();
        Host.Play("");
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    static void Game(string line = "") {
        SceneManager.Load(1);
        Host.Play(line);
    }

    [Fact]
    public void ControllerInputHoldsButtonsFromDownToUp() {
        var input = Get<PlayerInput>("P1");
        Host.Play("H1=0.5 V1=-1 Jump1 Attack1");
        Assert.Equal((0.5f, -1f, true, true), (input.horizontal, input.vertical, input.jump, input.attack));
        // Only Jump1 stays held: both axes fall back to 0, and Attack1, now released, reads false.
        Host.Play("Jump1");
        Assert.Equal((0f, 0f, true, false), (input.horizontal, input.vertical, input.jump, input.attack));
    }

    [Fact]
    public void PlayersRunJumpAndLand() {
        // P1 starts at x -2, and eleven frames pushing right bring it to -1.
        Game("11 H1=1");
        var p1 = Get<PlayerMovement>("P1");
        Assert.Equal(-1, At("P1").x, 2);
        Host.Play("15 Jump1");
        Assert.True(At("P1").y > 0.7f && p1.attackTrigger.activeSelf);
        // A unit player standing on the stage top at y -1 is centred at -0.5, below -0.4.
        Host.Play("60");
        Assert.True(p1.onGround && !p1.attackTrigger.activeSelf && At("P1").y < -0.4f);
    }

    [Fact]
    public void StickFadesThePlayer() {
        Game("V1=-1");
        // One frame of stick down takes alpha from 1 by the swapDec of 0.25.
        Assert.Equal(0.75f, Get<SpriteRenderer>("P1").color.a);
    }

    [Fact]
    public void StageColourIsOnTheCameraAndBothPlayers() {
        Game();
        var colour = Get<Camera>("Main Camera").backgroundColor;
        Assert.Equal((1f, colour, colour), (colour.a, Get<SpriteRenderer>("P1").color, Get<SpriteRenderer>("P2").color));
    }

    [Fact]
    public void HazardSplatsAndRespawnsThePlayer() {
        // P2 starts at x 2 and walks into the hazard box spanning x 4 to 5; the spawner then
        // returns it to (3, 2).
        Game("17 H2=1");
        var splat = Get<DeathSplater>("Splat");
        Assert.Contains(splat.SR.sprite, splat.splats);
        Assert.Equal((new Vector3(3, 2), Get<Camera>("Main Camera").backgroundColor), (At("P2"), Get<SpriteRenderer>("P2").color));
        Assert.NotNull(GameObject.Find("P2Health1"));
    }

    [Fact]
    public void StompingTheDummyUnlocksFading() {
        // From the menu, P1 at x -3 runs right and lands on Dummy1 at -1.5.
        Host.Play("28 H1=1 Jump1");
        Assert.True(!GameObject.Find("Dummy1") && GameObject.Find("Splat") && Get<ColorSwap>("P1").enabled);
        Assert.Equal("Push up to fade in", Get<Text>("Instructions1").text);
    }

    [Fact]
    public void BothCoversFadedInCountDownToTheGame() {
        Get<ColorSwap>("P1").enabled = Get<ColorSwap>("P2").enabled = true;
        Host.Play("40 V1=1 V2=1");
        Assert.Equal(("", "", "3"), (Get<Text>("Instructions1").text, Get<Text>("Instructions2").text, Get<Text>("Countdown").text));
        Host.Play("150");
        Assert.Equal("Game", SceneManager.current);
    }

    [Fact]
    public void EscapeAndThePanelButtonTogglePause() {
        Game("Escape");
        Host.Play("10 H1=1");
        // While paused, FixedUpdate and contacts are skipped and deltaTime is 0, so ten frames of
        // input leave P1 at its start x of -2.
        Assert.True(Time.timeScale == 0 && GameObject.Find("PausePanel") && At("P1").x == -2);
        Host.Play("click:ToggelPause");
        Assert.True(Time.timeScale == 1 && !GameObject.Find("PausePanel"));
    }

    [Fact]
    public void SceneButtonsGoToMenuGameAndQuit() {
        // LoadScene waits for frame end, and Play steps one frame, so the scene has already
        // changed.
        Host.Play("click:GoToGame");
        Assert.Equal("Game", SceneManager.current);
        // Pausing shows PausePanel, whose SceneTransition is then live to receive GoToMainMenu.
        Host.Play("Escape");
        Host.Play("click:GoToMainMenu");
        Assert.Equal(("MainMenu", 1f), (SceneManager.current, Time.timeScale));
        Host.Play("click:QuitGame");
        Assert.True(Application.quit);
    }

    [Fact]
    public void ColorSwapClampsCoolsDownAndIdlesWhenDisabled() {
        // Menu covers have a disabled ColorSwap, so pushing up leaves Cover1 at alpha 0.
        Host.Play("30 V1=1");
        Assert.Equal(0f, Get<SpriteRenderer>("Cover1").color.a);
        Game("V1=1");
        var sr = Get<SpriteRenderer>("P1");
        Assert.Equal(1f, sr.color.a);
        // Nine frames are 0.18 s, still under the 0.2 swapCD, so alpha has not moved yet.
        Host.Play("9 V1=-1");
        Assert.Equal(1f, sr.color.a);
        Host.Play("60 V1=-1");
        Assert.Equal(0f, sr.color.a);
    }

    [Fact]
    public void CeilingStopsTheRiseAndBelowMinus8WrapsToTop() {
        Game("30");
        var p1 = Get<PlayerMovement>("P1");
        (p1.transform.position, p1.velocity.y) = (new(-2, -3), 10);
        Host.Play("10");
        Assert.True(p1.velocity.y <= 0 && At("P1").y < -2);
        Host.Play("60");
        Assert.True(At("P1").x == -1.4f && At("P1").y > 0);
    }

    [Fact]
    public void FourthDeathLoadsTheOtherPlayersWinScene() {
        Game();
        var spawner = Get<PlayerRespawn>("P1Spawner");
        for (int i = 1; i <= 3; i++) {
            spawner.StartRespawn();
            Assert.NotNull(GameObject.Find("P1Health" + i));
        }
        // Paused: the respawned players would stomp each other.
        Time.timeScale = 0;
        Host.Play("");
        Assert.Equal("Game", SceneManager.current);
        // The fourth death loads the other player's win scene at frame end.
        spawner.StartRespawn();
        Host.Play("");
        Assert.Equal("P2Wins", SceneManager.current);
    }

    [Fact]
    public void CountdownWaitsUntilBothCoversAreExact() {
        // Cover1 is fully faded in, but Cover2 stops 0.01 short of alpha 1, so 200 frames leave
        // the countdown empty.
        Get<SpriteRenderer>("Cover1").color = Color.black;
        Get<SpriteRenderer>("Cover2").color = new(1, 1, 1, 0.99f);
        Host.Play("200");
        Assert.Equal(("MainMenu", "", ""), (SceneManager.current, Get<Text>("Instructions1").text, Get<Text>("Countdown").text));
    }
}
