// The host's part: builds in code the objects that Unity's ArcadeScene holds, since the stand-in
// for Unity reads no scene files, and plays its frames.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class ArcadeScene
{
    public static GameManagerArcade manager;
    public static PlayerArcade player;
    public static UIUpgrade uiUpgrade;

    // Registered, so that Retry reloads it.
    public static void Load()
    {
        SceneManager.loaders["ArcadeScene"] = Build;
        SceneManager.LoadScene("ArcadeScene");
    }

    // Plays that much time at 60 frames a second.
    public static void Play(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Step(1 / 60f);
        }
    }

    static void Build()
    {
        Camera.main = Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();

        manager = Make("GameManager").AddComponent<GameManagerArcade>();
        manager.miniQuadList = new List<GameObject>();
        // The 9×9 zones in row order, a 4×4 trigger each.
        for (int i = 0; i < 81; i++)
        {
            GameObject zone = Make("MiniQuad", new Vector3(4 * (i % 9), 4 * (i / 9), 0));
            zone.AddComponent<MiniQuad>();
            Box(zone, 4, true);
            manager.miniQuadList.Add(zone);
        }

        // The player in the centre zone, with its shield, its aura and its part of the UI.
        player = Make("Player", new Vector3(16, 16, -1)).AddComponent<PlayerArcade>();
        Box(player.gameObject, 0.5f, false);
        player.shieldGo = Make("Shield", default, player.transform);
        player.shieldGo.AddComponent<ShieldArcade>().player = player;
        player.glacialAuraGo = Make("GlacialAura", default, player.transform);
        player.glacialAuraGo.AddComponent<GlacialAuraArcade>().player = player;
        Box(player.glacialAuraGo, 1, true);
        player.imgLife = Make("Life").AddComponent<Image>();
        player.UIClose = Make("UIClose");
        player.imdDragonSouffleCd = Make("DragonSouffleCd");
        UIInfo uiInfo = Make("UIInfo").AddComponent<UIInfo>();
        uiInfo.player = player;
        uiInfo.cdSouffleDraco = player.imdDragonSouffleCd.AddComponent<Image>();

        // The HUD.
        manager.player = player;
        manager.textLevel = Make("Level").AddComponent<TextMeshProUGUI>();
        manager.textExp = Make("Exp").AddComponent<TextMeshProUGUI>();
        manager.imageToFill = Make("ExpFill").AddComponent<Image>();
        manager.textScore = Make("Score", default, player.UIClose.transform).AddComponent<TextMeshProUGUI>();

        uiUpgrade = manager.uiUpgrade = Make("UIUpgrade").AddComponent<UIUpgrade>();
        uiUpgrade.player = player;
        uiUpgrade.panelLv = Make("PanelLv");
        uiUpgrade.panelBoss = Make("PanelBoss");

        // The prefabs.
        manager.enemyBasic = Enemy("EnemyBasic", 0.5f);
        manager.enemyBoss = Enemy("EnemyBoss", 1f);
        UIBossLife bossLife = manager.enemyBoss.AddComponent<UIBossLife>();
        bossLife.boss = manager.enemyBoss.GetComponent<EnemyArcade>();
        bossLife.life = Make("BossLife", new Vector3(0, 1, 0), manager.enemyBoss.transform, false);

        player.fireBall = Prefab("FireBall", 0.3f);
        player.fireBall.AddComponent<FireBallArcade>();
        player.lightStrikeGo = Make("LightStrike", default, null, false);
        player.lightStrikeGo.AddComponent<LightStrikeArcade>();
        player.balleOmbreGo = Prefab("BalleOmbre", 0.5f);
        player.balleOmbreGo.AddComponent<BalleOmbreArcade>();
        player.souffleDraconiqueGo = Prefab("SouffleDraconique", 2f);
        player.souffleDraconiqueGo.AddComponent<SouffleDraconiqueArcade>().lifeTime = 1f;

        foreach (GameObject hidden in new[] { player.glacialAuraGo, player.UIClose, player.imdDragonSouffleCd, uiUpgrade.panelLv, uiUpgrade.panelBoss })
        {
            hidden.SetActive(false);
        }
    }

    static GameObject Make(string name, Vector3 localPosition = default, Transform parent = null, bool inScene = true)
    {
        GameObject gameObject = new GameObject(name, inScene);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    static GameObject Prefab(string name, float size, bool isTrigger = true)
    {
        GameObject prefab = Make(name, default, null, false);
        Box(prefab, size, isTrigger);
        return prefab;
    }

    static GameObject Enemy(string name, float size)
    {
        GameObject enemy = Prefab(name, size, false);
        enemy.AddComponent<EnemyArcade>();
        enemy.AddComponent<EnemyBasicMoveArcade>();
        return enemy;
    }

    static void Box(GameObject gameObject, float size, bool isTrigger)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector3(size, size, 0);
        box.isTrigger = isTrigger;
    }
}
