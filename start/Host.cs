// The start: builds the scenes as the editor would, plays input, prints the screen.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host {
    static void Main() {
        Build();
        // Reads lines until input ends or something calls Application.Quit, printing one screen
        // per line.
        for (string line; !Application.quit && (line = Console.ReadLine()) != null;) Console.WriteLine(Play(line));
    }

    public static void Build() {
        SceneManager.Register(0, "MainMenu", Menu);
        SceneManager.Register(1, "Game", Game);
        // Each win scene captures its own k, so P1Wins is index 2 and P2Wins index 3, each a label
        // with a SceneTransition.
        foreach (var k in new[] { 1, 2 }) {
            SceneManager.Register(k + 1, $"P{k}Wins", () => Label("Winner", $"P{k} wins!").gameObject.AddComponent<SceneTransition>());
        }
        // Loads the menu at once rather than at frame end, so the first Play already finds
        // objects.
        SceneManager.Load(0);
    }

    /// <summary>
    /// A bare integer sets how many frames to step (the last one wins, default 1); "click:Name"
    /// calls a public parameterless Name once, before stepping, on every live behaviour that has
    /// it; "Axis=value" sets an axis; any other word is a held button. So "15 H1=1 Jump1" holds
    /// Jump1 with H1 at 1 for 15 frames.
    /// </summary>
    public static string Play(string line) {
        int frames = 1;
        // Input starts empty on each line, so a button left off the next line reads as released.
        Input.axes.Clear();
        Input.held.Clear();
        foreach (var w in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            var pair = w.Split('=');
            if (int.TryParse(w, out var n)) frames = n;
            else if (w.StartsWith("click:")) Engine.Live<MonoBehaviour>().ForEach(b => b.GetType().GetMethod(w[6..])?.Invoke(b, null));
            else if (pair.Length == 2) Input.axes[pair[0]] = float.Parse(pair[1]);
            else Input.held.Add(w);
        }
        for (int i = 0; i < frames && !Application.quit; i++) Engine.Step();
        // Prints the scene, then each live object's name, position to two decimals, sprite or
        // camera colour and any text, e.g. "MainMenu | Stage (0,-1.5) | ...".
        return SceneManager.current + string.Concat(Engine.objects.Where(o => o.live).Select(o => $" | {o.name} ({o.transform.position.x:0.##},{o.transform.position.y:0.##})"
            + Rgba(o.GetComponent<SpriteRenderer>()?.color ?? o.GetComponent<Camera>()?.backgroundColor) + (o.GetComponent<Text>() is { } t ? $" \"{t.text}\"" : "")));
    }

    static string Rgba(Color? c) => c is { } k ? $" rgba({k.r:0.##},{k.g:0.##},{k.b:0.##},{k.a:0.##})" : "";

    /// <summary>
    /// Colliders are centred on the position: Box(0, -1.5, 10, 1) spans x -5 to 5 and y -2 to -1.
    /// </summary>
    static GameObject Box(string name, float x, float y, float w, float h, string tag, bool trigger = false) {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new(x, y);
        var c = g.AddComponent<Collider2D>();
        (c.size, c.isTrigger) = (new(w, h), trigger);
        return g;
    }

    static Text Label(string name, string text) {
        var t = new GameObject(name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject Player(int k, float x, bool prefab, SpriteRenderer cover, GameObject splat) {
        var p = Box($"P{k}", x, 0, 1, 1, "Player");
        var sr = p.AddComponent<SpriteRenderer>();
        var input = p.AddComponent<PlayerInput>();
        (input.jumpInput, input.attackInput, input.horizontalAxis, input.verticalAxis) = ($"Jump{k}", $"Attack{k}", $"H{k}", $"V{k}");
        var move = p.AddComponent<PlayerMovement>();
        (move.RB, move.P_input, move.moveSpeed, move.maxGravity, move.gravity, move.downGravity, move.jumpForce) = (p.AddComponent<Rigidbody2D>(), input, 5, -10, 40, 60, 12);
        // The attack box shares the player's Transform, so it moves with the player, and
        // Instantiate and Destroy, which match objects by Transform, clone and remove both
        // together.
        move.attackTrigger = Box($"P{k}Attack", x, 0, 0.8f, 1.6f, "Danger", true);
        (move.attackTrigger.transform, p.prefab, move.attackTrigger.prefab) = (p.transform, prefab, prefab);
        // With a cover, ColorSwap drives the cover's renderer and starts disabled; without one it
        // drives the player's own sprite and starts enabled.
        var swap = p.AddComponent<ColorSwap>();
        (swap.SR, swap.P_input, swap.invert, swap.swapDec, swap.swapCD, swap.enabled) = (cover ?? sr, input, 1, 0.25f, 0.2f, !cover);
        // Only game players, which are given a splat, get PlayerHealth, with managerName set to
        // their spawner's object name.
        if (splat) {
            var health = p.AddComponent<PlayerHealth>();
            (health.splatterPrefab, health.managerName) = (splat, $"P{k}Spawner");
        }
        return p;
    }

    static GameObject Splat() {
        var g = new GameObject("Splat", true);
        var d = g.AddComponent<DeathSplater>();
        (d.SR, d.splats) = (g.AddComponent<SpriteRenderer>(), [new() { name = "splat1" }, new() { name = "splat2" }]);
        return g;
    }

    static void Menu() {
        Box("Stage", 0, -1.5f, 10, 1, "Stage");
        var menu = new GameObject("Menu").AddComponent<MainMenuManager>();
        (menu.levelSwap, menu.countDownDisplay) = (menu.gameObject.AddComponent<SceneTransition>(), Label("Countdown", ""));
        for (int k = 1; k <= 2; k++) {
            var cover = new GameObject($"Cover{k}").AddComponent<SpriteRenderer>();
            // Cover1 starts transparent black and Cover2 transparent white, since k - 1 is 0 and
            // then 1.
            cover.color = new(k - 1, k - 1, k - 1, 0);
            // Dummies are triggers at x -1.5 and 1.5, each inward of its player at -3 or 3.
            var dummy = Box($"Dummy{k}", k * 3 - 4.5f, -0.5f, 1, 1, "Untagged", true).AddComponent<DumbyHealth>();
            (dummy.splatPrefab, dummy.controlText, dummy.nextInstructions) = (Splat(), Label($"Instructions{k}", "Jump on your dummy"), "Push up to fade in");
            dummy.playerChanger = Player(k, k * 6 - 9, false, cover, null).GetComponent<ColorSwap>();
            if (k == 1) (menu.P1_cover, menu.p1_insructions) = (cover, dummy.controlText);
            else (menu.P2_cover, menu.p2_instructions) = (cover, dummy.controlText);
        }
    }

    static void Game() {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        var level = cam.AddComponent<LevelColor>();
        level.myCam = cam.AddComponent<Camera>();
        Box("Stage", 0, -1.5f, 10, 1, "Stage");
        Box("Hazard", 4.5f, -0.5f, 1, 1, "Danger", true);
        var splat = Splat();
        for (int k = 1; k <= 2; k++) {
            (k == 1 ? ref level.P1_sr : ref level.P2_sr) = Player(k, k * 4 - 6, false, null, splat).GetComponent<SpriteRenderer>();
            var spawner = new GameObject($"P{k}Spawner").AddComponent<PlayerRespawn>();
            // Spawners sit at (-3, 2) and (3, 2); 3 - k makes P1's spawner name P2Wins and P2's
            // name P1Wins.
            spawner.transform.position = new(k * 6 - 9, 2);
            (spawner.playerPrefab, spawner.winScreenName) = (Player(k, 0, true, null, splat), $"P{3 - k}Wins");
            spawner.healthImages = Enumerable.Range(1, 3).Select(i => new GameObject($"P{k}Health{i}") { activeSelf = false }).ToArray();
        }
        // The panel starts inactive, so its SceneTransition answers click: words only while the
        // panel is shown.
        var panel = new GameObject("PausePanel") { activeSelf = false };
        panel.AddComponent<SceneTransition>();
        new GameObject("Pause").AddComponent<PauseScript>().pausePannel = panel;
    }
}
