// The start: loads ArcadeScene and plays it at 60 frames a second from typed commands, printing a
// line of what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
ArcadeScene.Load();
ArcadeScene.Play(1 / 60f);
Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    try
    {
        switch (words[0])
        {
            case "wait":
                ArcadeScene.Play(Number(words[1]));
                break;
            case "click":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Input.mouseButtonDown = 1;
                ArcadeScene.Play(1 / 60f);
                break;
            case "key":
                Input.keyDown = Enum.Parse<KeyCode>(words[1]);
                ArcadeScene.Play(1 / 60f);
                break;
            case "button":
                Press(words[1]);
                ArcadeScene.Play(1 / 60f);
                break;
            default:
                Console.WriteLine($"unknown command: {words[0]}");
                continue;
        }
    }
    catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
    {
        Console.WriteLine($"cannot read: {line}");
        continue;
    }
    Print();
}

static float Number(string word) => float.Parse(word);

// The on-screen buttons, each on its panel.
static Dictionary<string, (GameObject panel, Action press)> Buttons()
{
    UIUpgrade ui = ArcadeScene.uiUpgrade;
    PlayerArcade player = ArcadeScene.player;
    return new Dictionary<string, (GameObject, Action)>
    {
        ["MoreFireBall"] = (ui.panelLv, ui.MoreFireBall),
        ["MoreDamage"] = (ui.panelLv, ui.MoreDamage),
        ["Shield"] = (ui.panelLv, ui.Shield),
        ["GlacialAura"] = (ui.panelLv, ui.GlacialAura),
        ["LightStrike"] = (ui.panelLv, ui.LightStrike),
        ["BalleOmbre"] = (ui.panelBoss, ui.BalleOmbre),
        ["SouffleDraconique"] = (ui.panelBoss, ui.SouffleDraconique),
        ["Retry"] = (player.UIClose, player.Retry),
        ["GoToCamp"] = (player.UIClose, player.GoToCamp),
    };
}

static void Press(string name)
{
    if (!Buttons().TryGetValue(name, out var button))
    {
        Console.WriteLine($"no button {name}");
    }
    else if (!button.panel || !button.panel.activeSelf)
    {
        Console.WriteLine($"{name} is not shown");
    }
    else
    {
        button.press();
    }
}

static void Print()
{
    GameManagerArcade manager = ArcadeScene.manager;
    if (!manager)
    {
        Console.WriteLine(SceneManager.activeSceneName);
        return;
    }
    PlayerArcade player = ArcadeScene.player;
    Vector3 position = player.transform.position;
    string panels = string.Join("; ", Buttons().Where(b => b.Value.panel.activeSelf)
        .GroupBy(b => b.Value.panel.name, b => b.Key)
        .Select(panel => panel.Key + ": " + string.Join(" ", panel)));
    string screen = $"{SceneManager.activeSceneName} | {manager.textLevel.text} | exp {manager.textExp.text}"
        + $" (fill {manager.imageToFill.fillAmount:0.00}) | life {player.imgLife.fillAmount:0.0} {(player.imgLife.color == Color.red ? "red" : "green")}"
        + (player.UIClose.activeSelf ? $" | {manager.textScore.text.Replace('\n', ' ')}" : "")
        + $" | wave {manager.waveSpawned} | enemies {Engine.objects.Count(o => o.GetComponent<EnemyArcade>())}"
        + $" | zone ({player.x},{player.y}) at ({position.x:0.0}, {position.y:0.0})"
        + $" | panel {(panels == "" ? "none" : panels)}"
        + (player.imdDragonSouffleCd.activeSelf ? $" | breath cooldown {player.imdDragonSouffleCd.GetComponent<UnityEngine.UI.Image>().fillAmount:0.00}" : "")
        + (Time.timeScale == 0 ? " | paused" : "");
    Console.WriteLine(screen);
}
