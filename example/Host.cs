// The host's part, as Unity and the scene files would play it: builds in code what each scene holds,
// feeds the player's input and runs frames of 1/60 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Objects to switch on at the end of Build. Make adds to it and Build clears it, so it holds
    /// only the scene being built.
    /// </summary>
    static readonly List<GameObject> shown = new List<GameObject>();
    /// <summary>
    /// Press and release handlers by button name, for buttons that act on pointer down and up. Only
    /// CharacterSelection fills it, so "press left" elsewhere throws KeyNotFoundException, which
    /// Run logs.
    /// </summary>
    static readonly Dictionary<string, (UnityAction down, UnityAction up)> pointers = new Dictionary<string, (UnityAction, UnityAction)>();

    /// <summary>
    /// The static constructor runs before the first call into Host. The handler is therefore
    /// subscribed before the first "scene Login" loads anything, and every later load rebuilds that
    /// scene's objects by name.
    /// </summary>
    static Host() => SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);

    /// <summary>Runs one command: type, click, press, release, drag, hit, frames or scene.</summary>
    public static void Run(string line)
    {
        // The line splits into at most three parts, so the text after the target keeps its spaces:
        // "type email a b" gives type, email and "a b".
        var words = line.Split(' ', 3);
        // Null when the line has one word or no live object bears that name. Cases that use it
        // then throw, and the catch below logs the message.
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        try
        {
            switch (words[0])
            {
                // A Slider on the target takes the text as a float. This case is checked before
                // the plain Text case below.
                case "type" when target.GetComponent<Slider>() is Slider slider:
                    slider.value = float.Parse(words[2]);
                    break;
                case "type":
                    // With no third word the text is cleared.
                    target.GetComponent<Text>().text = words.Length > 2 ? words[2] : "";
                    break;
                case "click":
                    var button = target.GetComponent<Button>();
                    // A disabled button ignores the click without any message.
                    if (button.enabled) button.onClick.Invoke();
                    break;
                case "press":
                    pointers[words[1]].down();
                    break;
                case "release":
                    pointers[words[1]].up();
                    break;
                case "drag":
                    // The drag amount goes in as the "Mouse X" axis. The first Rotate found then
                    // gets OnMouseDrag on its GameObject.
                    Input.SetAxis("Mouse X", float.Parse(words[1]));
                    Object.FindObjectOfType<Rotate>().gameObject.SendMessage("OnMouseDrag");
                    break;
                case "hit":
                    Hit();
                    break;
                case "frames":
                    // A 16 ms sleep follows each frame, so wall-clock time passes too and web
                    // requests awaited by coroutines can finish between frames. "frames 0" runs
                    // none.
                    for (int i = 0; i < int.Parse(words[1]); i++)
                    {
                        Engine.Frame();
                        Thread.Sleep(16);
                    }
                    break;
                case "scene":
                    SceneManager.LoadScene(words[1]);
                    // Engine.Frame sends Start to each live behaviour not yet started, so the
                    // loaded scene's behaviours get it before the next command.
                    Engine.Frame();
                    break;
            }
        }
        catch (Exception e)
        {
            // Any failure (unknown object, bad number, missing pointer) drops the rest of the
            // command and logs only the message. A first word that no case names does nothing.
            Debug.Log(e.Message);
        }
    }

    /// <summary>The host's physics: the player runs onto the nearest tile ahead that still holds an obstacle.</summary>
    static void Hit()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        var tiles = Object.FindObjectOfType<TileManager>().transform;
        // A tile qualifies when it has a Collider, still has a child, and its z plus 20 exceeds
        // the player's z; the lowest z wins. With the player at z 35 and tiles at 20 and 40, 20 +
        // 20 = 40 > 35, so the tile at 20 is taken. First throws when none qualifies.
        var tile = Enumerable.Range(0, tiles.childCount).Select(tiles.GetChild)
            .Where(t => t.GetComponent<Collider>() != null && t.childCount > 0 && t.position.z + 20 > player.transform.position.z)
            .OrderBy(t => t.position.z).First();
        player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, tile.position.z);
        // The tile's Collider goes with the message, as a trigger touch would pass it.
        player.SendMessage("OnTriggerEnter", tile.GetComponent<Collider>());
    }

    /// <summary>What a player would see: the scene, the texts shown, and what the scene's objects show.</summary>
    public static string Show()
    {
        var s = new StringBuilder($"[{SceneManager.GetActiveScene().name}]\n");
        // Empty texts and texts under a disabled Canvas are left out.
        foreach (var t in Object.FindObjectsOfType<Text>())
            if (t.text != "" && Visible(t.transform)) s.Append($"{t.gameObject.name}: {t.text}\n");
        // Option buttons are listed only while their Image colour differs from white. In MainScene
        // the manager's correct and incorrect colours are green and red.
        foreach (var b in Object.FindObjectsOfType<OptionButton>())
            if (Visible(b.transform) && !b.GetComponent<Image>().color.Equals(Color.white)) s.Append($"{b.gameObject.name}: {b.GetComponent<Image>().color}\n");
        if (Object.FindObjectOfType<Rotate>() is Rotate r)
            s.Append($"character: {r.gameObject.name}, turned {Yaw(r.transform.parent.rotation * r.transform.rotation):0}\n");
        // This block runs only while a live object is tagged Player, as the MainScene characters
        // are. It then expects Canvas, PauseMenu, a VideoPlayer and a TileManager, which MainScene
        // builds.
        if (GameObject.FindGameObjectWithTag("Player") is GameObject player)
        {
            var canvas = GameObject.Find("Canvas").GetComponent<Canvas>().enabled;
            var pause = GameObject.Find("PauseMenu").GetComponent<Canvas>().enabled;
            var video = Object.FindObjectOfType<VideoPlayer>();
            var tiles = Object.FindObjectOfType<TileManager>().transform;
            s.Append($"player at {player.transform.position}, speed {player.GetComponent<Movement>().speed}\n");
            s.Append($"quiz {(canvas ? "shown" : "hidden")}, pause {(pause ? "shown" : "hidden")}\n");
            s.Append($"video {video.url} frame {video.frame} {(video.isPlaying ? "playing" : "paused")}\n");
            // Shows the fifth character of each tile name, which is the tile number:
            // "Tile3(Clone)" gives 3.
            s.Append("tiles:" + string.Concat(Enumerable.Range(0, tiles.childCount).Select(i => " " + tiles.GetChild(i).gameObject.name[4])) + "\n");
        }
        // Questions are listed only where GetQuestiosApi exists, which is the Api scene. Correct
        // options end in "*".
        if (Object.FindObjectOfType<GetQuestiosApi>() != null)
            foreach (var q in Object.FindObjectsOfType<Question>())
                s.Append($"{q.text} {string.Join(" / ", q.options.Select(o => o.text + (o.Correct ? "*" : "")))}\n");
        if (Object.FindObjectOfType<pruebaMove>() is pruebaMove move) s.Append($"mover at {move.transform.position}\n");
        return s.ToString();
    }

    /// <summary>
    /// An object is hidden when it or any ancestor has a disabled Canvas. Objects without a Canvas
    /// hide nothing, and the walk ends past the root at null.
    /// </summary>
    static bool Visible(Transform t) =>
        t == null || t.GetComponent<Canvas>()?.enabled != false && Visible(t.parent);

    /// <summary>
    /// Exact only for a turn about the y axis alone, where q = (0, sin(θ/2), 0, cos(θ/2)). A 90°
    /// turn gives y = w ≈ 0.707; atan2 gives 45°, doubled to 90. Results lie between -360 and 360.
    /// </summary>
    public static float Yaw(Quaternion q) => 2 * MathF.Atan2(q.y, q.w) * Mathf.Rad2Deg;

    static void Build(string scene)
    {
        // Both lists start empty for each scene, and a scene name with no case builds nothing.
        shown.Clear();
        pointers.Clear();
        switch (scene)
        {
            case "Login": Login(); break;
            case "SignUp": SignUp(); break;
            case "CharacterSelection": CharacterSelection(); break;
            case "MainScene": MainScene(); break;
            case "LoseGame": EndScene("Perdiste"); break;
            case "WinScene": EndScene("Ganaste"); break;
            case "Api": Api(); break;
        }
        // Objects made with show false, like the error panel, stay off. Their children, though
        // switched on here, stay out of look-ups until the panel is.
        foreach (var go in shown) go.SetActive(true);
    }

    static void Login()
    {
        var go = Make("Login");
        var login = go.AddComponent<Login>();
        // The panel is built hidden, and its close button calls login.closeError.
        var error = ErrorPanel(login.closeError);
        // Set writes fields by name, private ones too, so these strings must match the field names
        // exactly.
        Set(login, "ErrorMessage", error);
        Set(login, "email", Add<Text>("email"));
        Set(login, "pass", Add<Text>("pass"));
        ButtonTo("login", login.VefifyInputs);
        ButtonTo("goToSignUp", go.AddComponent<SceneMovement>().GoToSignUp);
    }

    static void SignUp()
    {
        var go = Make("Register");
        var register = go.AddComponent<Register>();
        Set(register, "ErrorMessage", ErrorPanel(register.closeError));
        foreach (var field in new[] { "username", "email", "pass1", "pass2" }) Set(register, field, Add<Text>(field));
        ButtonTo("register", register.VefifyInputs);
        ButtonTo("goToLogin", go.AddComponent<SceneMovement>().GoToLogin);
    }

    static GameObject ErrorPanel(UnityAction close)
    {
        var panel = Make("ErrorMessage", null, false);
        Add<Text>("ErrorText", panel);
        ButtonTo("closeError", close, panel);
        return panel;
    }

    static void CharacterSelection()
    {
        var selection = Add<CharacterSelection>("CharacterSelection");
        var parent = Make("Characters");
        // Three characters sit under one parent, and only Character1 starts active.
        selection.characters = Enumerable.Range(1, 3).Select(i => Make("Character" + i, parent, i == 1)).ToArray();
        foreach (var character in selection.characters) character.AddComponent<Rotate>();
        var modify = Add<ModifyCharacter>("ModifyCharacter");
        Set(modify, "Character", parent);
        Add<Button>("left");
        // left and right get no click listener. They act through press and release, which call
        // these handlers.
        pointers["left"] = (modify.pointerDownLeft, modify.pointerUpLeft);
        Add<Button>("right");
        pointers["right"] = (modify.pointerDownRight, modify.pointerUpRight);
        ButtonTo("next", selection.NextCharacter);
        ButtonTo("previous", selection.PreviousCharacter);
        ButtonTo("start", selection.StartGame);
    }

    static void MainScene()
    {
        var gameManager = Make("GameManager");
        var manager = gameManager.AddComponent<GameManager>();
        var load = Add<LoadCharacter>("LoadCharacter");
        load.spawnPoint = Make("SpawnPoint").transform;
        // The three character prefabs stay out of the scene until something instantiates one.
        load.characterPrefabs = Enumerable.Range(1, 3).Select(Character).ToArray();
        Set(load, "GameManagerr", gameManager);
        var canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        var pause = Make("PauseMenu");
        pause.AddComponent<Canvas>();
        // The manager's private settings go in by name, with time set to 1 second.
        Set(manager, "correctColor", Color.green);
        Set(manager, "incorrectColor", Color.red);
        Set(manager, "correctSound", new AudioClip { name = "correct" });
        Set(manager, "incorrectSound", new AudioClip { name = "incorrect" });
        Set(manager, "time", 1f);
        Set(manager, "pause", pause);
        // The lives count and its shown text both start at 3.
        manager.numVidas = 3;
        manager.textVidas = Add<Text>("vidas").gameObject;
        manager.textVidas.GetComponent<Text>().text = "3";
        manager.canvas = canvas;
        Add<QuizDB>("QuizDB");
        var ui = Add<QuizUI>("QuizUI");
        Set(ui, "question", Add<Text>("question", canvas));
        Set(ui, "canvas", canvas);
        Set(ui, "listBotones", Enumerable.Range(1, 4).Select(i => OptionButton(i, canvas)).ToList());
        Add<VideoPlayer>("Video", canvas);
        Add<Slider>("ProgressBar", canvas);
        ButtonTo("playPause", ui.PauseAndPlay, canvas);
        ButtonTo("seek", ui.PlayVideoInFrame, canvas);
        ButtonTo("pause", manager.pauseGame);
        ButtonTo("continue", manager.continueGame, pause);
        // Five tile prefabs, Tile0 to Tile4; Tile decides which of them hold an obstacle.
        Add<TileManager>("TileManager").tilePrefabs = Enumerable.Range(0, 5).Select(Tile).ToArray();
        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 3, -6);
        camera.AddComponent<CamaraMotor>();
    }

    static GameObject Character(int i)
    {
        var character = Prefab("Character" + i);
        // The tag lets Hit and Show find the character. Clone copies tags, so instances keep it.
        character.tag = "Player";
        character.AddComponent<Movement>();
        character.AddComponent<Animator>();
        character.AddComponent<CharacterController>();
        return character;
    }

    static OptionButton OptionButton(int i, GameObject canvas)
    {
        var go = Make("option" + i, canvas);
        Add<Text>("option" + i + "Text", go);
        return go.AddComponent<OptionButton>();
    }

    /// <summary>Tile 3 (question) and tile 4 (boss) hold a trigger whose first child is the obstacle.</summary>
    static GameObject Tile(int i)
    {
        var tile = Prefab("Tile" + i);
        // Tiles 0 to 2 get no Collider, so Hit never picks them.
        if (i < 3) return tile;
        tile.AddComponent<Collider>();
        // Made under a prefab, the Obstacle stays out of look-ups even after Build switches it on.
        // Instantiate clones it along with the tile.
        Make("Obstacle", tile);
        // Tile 4 keeps the Untagged tag.
        if (i == 3) tile.tag = "obstaculo";
        return tile;
    }

    static void EndScene(string message)
    {
        var close = Add<CloseGame>("CloseGame");
        Add<Text>("message").text = message;
        ButtonTo("quit", close.closeGame);
        ButtonTo("back", close.volver);
    }

    /// <summary>The example's own scene for GetQuestiosApi and pruebaMove, which no scene of the game names.</summary>
    static void Api()
    {
        var question = Prefab("Pregunta");
        question.AddComponent<Question>().options = Enumerable.Range(0, 4).Select(i => new Option("")).ToList();
        Add<GetQuestiosApi>("GetQuestiosApi").pregunta = question;
        var target = Make("Target");
        // The mover starts at the origin, and its target sits 10 units ahead on z.
        target.transform.position = new Vector3(0, 0, 10);
        var move = Add<pruebaMove>("Mover");
        move.target = target.transform;
        move.speed = 2;
    }

    /// <summary>Objects are built inactive, so their fields are set before Awake runs on activation.</summary>
    static GameObject Make(string name, GameObject parent = null, bool show = true)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent?.transform);
        if (show) shown.Add(go);
        return go;
    }

    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        go.MakePrefab();
        return go;
    }

    /// <summary>
    /// The component sits on a new object made as Make makes it: inactive and queued to be shown.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component => Make(name, parent).AddComponent<T>();

    static void ButtonTo(string name, UnityAction action, GameObject parent = null) =>
        Add<Button>(name, parent).onClick.AddListener(action);

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
