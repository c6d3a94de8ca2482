// The host's part of the scenes: the objects, fields and links that the scene files would hold in
// the editor. A scene with no builder here ("Screen") loads empty.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds each scene in code when SceneManager loads it, through the builders that Register maps to
/// four names; the rounds differ only in mode and tile types, tile count (2, 3, 4) and camera
/// position. Fill only replaces public fields that are still null, so links set before it are kept:
/// menu.themeprefab, which points at an object kept out of the scene, and InGameUI's locale, which
/// is copied from the mode before InGameUI's own Fill. BuildRound needs TMode to declare hexN,
/// cubeN and pointsN for each N up to the tile count; for Scene3 that is four of each. In the menu
/// only menucanvas starts enabled, and in a round the end and pause canvases start hidden.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.builders["MainScene"] = BuildMainScene;
        SceneManager.builders["Scene1"] = () => BuildRound<Mode2_100, HexClick>(2, new Vector3(0, 0, -602));
        SceneManager.builders["Scene2"] = () => BuildRound<Mode3_100, Hexclick2>(3, new Vector3(0, 0, -602));
        SceneManager.builders["Scene3"] = () => BuildRound<Mode4_100, Hexclick3>(4, new Vector3(0, 5, -602));
    }

    /// <summary>
    /// Fills each public field still null with a new object named after the field: a GameObject,
    /// a GameObject carrying a component of the field's type, its transform, or a Material.
    /// </summary>
    public static void Fill(object script)
    {
        foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            var type = field.FieldType;
            if (field.GetValue(script) != null) continue;
            if (type == typeof(GameObject)) field.SetValue(script, new GameObject(field.Name));
            else if (typeof(Transform).IsAssignableFrom(type)) field.SetValue(script, new GameObject(field.Name).transform);
            else if (type == typeof(Material)) field.SetValue(script, new Material { name = field.Name });
            else if (typeof(Component).IsAssignableFrom(type)) field.SetValue(script, new GameObject(field.Name).AddComponent(type));
        }
    }

    static T[] FieldsOf<T>(object script)
    {
        return script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
            .Where(f => f.FieldType == typeof(T)).Select(f => (T)f.GetValue(script)).ToArray();
    }

    static void BuildMainScene()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        var prefab = new GameObject("AudioTheme", false);
        menu.themeprefab = prefab.AddComponent<AudioSource>();
        prefab.AddComponent<GoogleAnalyticsV4>();
        Fill(menu);
        menu.locale.sounds = menu.soundstext;
        menu.locale.music = menu.musictext;
        foreach (var button in FieldsOf<Button>(menu)) button.gameObject.AddComponent<Image>();
        foreach (var canvas in FieldsOf<Canvas>(menu)) canvas.enabled = canvas == menu.menucanvas;
        foreach (var text in new[] { menu.points1, menu.points2, menu.points3, menu.points4 }) text.text = "0";
    }

    static void BuildRound<TMode, TTile>(int tiles, Vector3 cameraPosition) where TMode : MonoBehaviour where TTile : MonoBehaviour
    {
        var camera = new GameObject("Main Camera");
        camera.transform.position = cameraPosition;
        camera.AddComponent<Camera>();
        camera.AddComponent<Mirror>().enabled = false;
        dynamic mode = camera.AddComponent<TMode>();
        for (int i = 1; i <= tiles; i++)
        {
            var tile = new GameObject("hex" + i);
            tile.transform.localScale = new Vector3(10, 10, 10);
            var cube = new GameObject("hex" + i + "cube");
            cube.AddComponent<Renderer>();
            var points = new GameObject("points" + i).AddComponent<Text>();
            points.text = "0";
            ((dynamic)tile.AddComponent<TTile>()).points = points;
            typeof(TMode).GetField("hex" + i).SetValue(mode, tile);
            typeof(TMode).GetField("cube" + i).SetValue(mode, cube);
            typeof(TMode).GetField("points" + i).SetValue(mode, points);
        }
        mode.sun = new GameObject("sun");
        ((GameObject)mode.sun).AddComponent<Renderer>();
        new GameObject("light").AddComponent<Light>().intensity = 1.1f;
        Fill(mode);
        InGameUI ingameui = mode.ingameui;
        ingameui.locale = mode.locale;
        Fill(ingameui);
        ((Text)mode.score).text = "0";
        ((Canvas)mode.endcanv).enabled = false;
        ingameui.pausecanv.enabled = false;
    }
}
