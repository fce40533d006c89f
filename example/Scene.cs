// The game's scene, built in code: the objects and inspector values that the engine's scene
// file would hold. example/ and the tests both start from it.
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

    public static Player player;
    public static GameController gameController;
    public static PatternManager patternManager;

    public static void Build(bool testMode)
    {
        Engine.Reset();
        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>().orthographicSize = 5f;
        Screen.width = 1080;

        gameController = new GameObject("GameController") { tag = "GameController" }.AddComponent<GameController>();

        GameObject playerObject = new GameObject("Player");
        playerObject.transform.position = new Vector3(0f, -3f, -1f);
        player = playerObject.AddComponent<Player>();
        GameObject block = new GameObject("player_block");
        block.transform.parent = playerObject.transform;
        block.AddComponent<SpriteRenderer>();
        player.script = block.AddComponent<ColorChangeByPoint>();
        player.textLife = new GameObject("LifeText").AddComponent<Text>();
        player.destroyEffect = Engine.MakePrefab(new GameObject("DestroyEffect"));
        GameObject tail = new GameObject("Tail");
        tail.AddComponent<PlayerTail>();
        new GameObject("TailSprite").AddComponent<SpriteRenderer>().transform.parent = tail.transform;
        playerObject.AddComponent<PlayerTrail>().tail = Engine.MakePrefab(tail);

        patternManager = new GameObject("PatternManager").AddComponent<PatternManager>();
        patternManager.isTestMode = testMode;
        // Every pool gets two blank sections of different lengths, named after the pool.
        foreach (var field in typeof(PatternManager).GetFields())
            if (field.FieldType == typeof(GameObject[]))
                field.SetValue(patternManager, new[] { Section(field.Name + ".0", 18f), Section(field.Name + ".1", 22f) });

        GameObject background = Engine.MakePrefab(new GameObject("Background"));
        background.AddComponent<ScrollObject>().bRecycle = true;
        background.AddComponent<Recycle>().pattern = background.transform;
        Object.Instantiate(background, new Vector3(0f, 0f, 1f), Quaternion.identity);

        new GameObject("Ready").AddComponent<Ready>();
    }

    static GameObject Section(string name, float length)
    {
        GameObject section = new GameObject(name);
        section.AddComponent<Pattern>().length = length;
        section.AddComponent<ScrollObject>();
        return Engine.MakePrefab(section);
    }

    // One frame for each screen x: the finger put down at the first, moved through the others,
    // then one frame with it lifted.
    public static void Touch(params float[] xs)
    {
        foreach (float x in xs)
        {
            Input.held = true;
            Input.mousePosition = new Vector3(x, 0f, 0f);
            Engine.Frame();
        }
        Input.held = false;
        Engine.Frame();
    }
}
