/*
 * Builds the game's objects in code and advances them frame by frame. AddComponent calls Awake at
 * once on an active object, so static instances are set while the tree is built. Objects under an
 * inactive parent, such as the three hidden panels, their children and the bonus template, get
 * Awake only when shown.
 */
using System.Reflection;
using Es.InkPainter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds in code what the game's Unity scene holds, with the inspector's
/// values, and runs the frame loop.
/// </summary>
public static class Scene
{
    public static void build()
    {
        // Clearing first keeps objects from an earlier build out of the frame loop and restarts
        // Time.time at 0.
        Engine.Reset();

        var gameController = add<GameController>("GameController", null);
        // Bounds of -10..10 on x and z match the floor's 20 by 20 collider centred on the origin.
        gameController.minX = gameController.minZ = -10;
        gameController.maxX = gameController.maxZ = 10;
        add<AdManager>("AdManager", null);
        add<ColorMap>("ColorMap", null);
        add<NotificationManager>("NotificationManager", null);
        add<SkinManager>("SkinManager", null);

        var floor = new GameObject("Floor");
        floor.AddComponent<Collider>().size = new Vector3(20, 0, 20);
        gameController.inkCanvas = floor.AddComponent<InkCanvas>();
        add<Camera>("Main Camera", null);

        var player = add<PlayerController>("Player", null);
        player.childBrusher = addBrusher("Brush", player);
        player.leftBrusher = addBrusher("Brush Left", player);
        player.rightBrusher = addBrusher("Brush Right", player);
        // Both side brushers start off; only a TRIPLE_UP bonus turns them on.
        player.leftBrusher.gameObject.SetActive(false);
        player.rightBrusher.gameObject.SetActive(false);
        gameController.myPlayerController = player;

        var prefab = new GameObject("Bonus");
        // The template is deactivated before its components are added, so Bonus gets neither Awake
        // nor Update while it is a template.
        prefab.SetActive(false);
        var bonus = prefab.AddComponent<Bonus>();
        bonus.bonus3dModel = add<Renderer>("Model", prefab).gameObject;
        bonus.bonusDescriptionText = add<TextMeshPro>("Description", prefab);
        bonus.triple_sphere_1 = add<Renderer>("Sphere 1", prefab).gameObject;
        bonus.triple_sphere_2 = add<Renderer>("Sphere 2", prefab).gameObject;
        add<BonusManager>("BonusManager", null).bonusPrefab = prefab;

        var ui = add<UIController>("Canvas", null);
        // This panel is created active, unlike the other three, so the game opens on the main
        // menu.
        ui.mainMenuPanel = new GameObject("Main Menu");
        ui.inGamePanel = panel("In Game");
        ui.secondPanel = panel("Second Chance");
        ui.gameOverPanel = panel("Game Over");
        ui.gameOverText = add<Text>("Result", ui.gameOverPanel);
        var leaderBoard = add<LeaderBoardManager>("LeaderBoardManager", null);
        // Seven rows, one per colour of SkinManager's palette: the player and six AI players.
        for (int i = 0; i < 7; i++)
        {
            var row = add<LeaderBoardRowInfo>("Row " + i, ui.inGamePanel);
            row.playerImage = add<Image>("Player", row.gameObject);
            row.playerText = add<Text>("Share", row.playerImage.gameObject);
            row.playerLeaderImage = add<Image>("Leader", row.gameObject);
            row.eliminationImage = add<Image>("Elimination", row.gameObject);
            row.playerEliminationText = add<Text>("Elimination Text", row.eliminationImage.gameObject);
            leaderBoard.leaderBoardRowInfoList.Add(row);
        }
    }

    /// <summary>Runs the frame loop for the given game time.</summary>
    public static void run(float seconds)
    {
        // The loop steps by 1/32 s. run(1) makes exactly 32 frames, as 1/32 adds up exactly in
        // binary, and run(0.1) makes 4, rounding up to whole frames.
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            Engine.RunFrame();
        }
    }

    static T add<T>(string name, GameObject parent) where T : Component, new()
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        return o.AddComponent<T>();
    }

    static GameObject panel(string name)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    static ChildBrusher addBrusher(string name, PlayerController player)
    {
        var brusher = add<ChildBrusher>(name, player.gameObject);
        brusher.gameObject.AddComponent<Renderer>();
        // The owner is set here and the private brush field just below by reflection. If that
        // field is renamed in ChildBrusher, GetField returns null and the build throws.
        brusher.p = player;
        // The inspector's value of the private serialized field.
        typeof(ChildBrusher).GetField("brush", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(brusher, new Brush());
        return brusher;
    }
}
