// The start: builds the scene, runs its first frame, then one typed command a line.
using System;
using System.Linq;
using UnityEngine;

// Both methods are static and act on the global state of Engine and Scene.
Scene.Build(args.Contains("test"));
Engine.Frame();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string command = words.FirstOrDefault();
    // Each word after the command becomes a float, and a word that is not a number becomes NaN, so
    // touch refuses any command with such a word in it.
    float[] numbers = words.Skip(1).Select(w => float.TryParse(w, out float n) ? n : float.NaN).ToArray();
    // count is set only for a single whole-number argument. "wait 3" gives 3, while "wait 2.5",
    // "wait 1 2" or "wait x" gives -1, and a negative number also fails the >= 0 checks below.
    int count = numbers.Length == 1 && numbers[0] == (int)numbers[0] ? (int)numbers[0] : -1;
    if (command == "touch" && numbers.Length > 0 && !numbers.Any(float.IsNaN))
        Scene.Touch(numbers);
    else if (command == "wait" && count >= 0)
        for (int i = 0; i < count; i++)
            Engine.Frame();
    else if (command == "hit" && count >= 0)
        Scene.player.DecreaseLife(count);
    else if (command == "eat" && count >= 0)
        Scene.player.IncreaseLife(count);
    else
    {
        Console.WriteLine("commands: wait N (frames) | touch X1 X2 ... (drag through screen x) | hit N | eat N");
        // A bad or unknown command prints the usage and skips the state line.
        continue;
    }
    Console.WriteLine(State());
}

static string State()
{
    Player player = Scene.player;
    GameController gameController = Scene.gameController;
    // Counts the tail copies in the scene. The tail prefab was kept out of Engine.objects, so it
    // is not counted.
    int tails = Engine.objects.Count(o => o.GetComponent<PlayerTail>() != null);
    string chain = string.Join(" ", Scene.patternManager.patternList.Select(p => string.Format("{0}@{1:F2}", p.name, p.transform.position.y)));
    // effect is true while an active object named DestroyEffect is in the scene.
    return string.Format("t={0:F2} playing={1} score={2} life={3} pos={4} scale={5} color={6} tails={7} effect={8} chain: {9}",
        Time.time, gameController.IsPlaying(), gameController.gameScore, player.textLife.text, player.transform.position,
        player.transform.localScale, player.script.color, tails, GameObject.Find("DestroyEffect") != null, chain);
}
