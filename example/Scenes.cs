// The game's scenes, built in code as the engine builds them from its scene files: every object,
// name, tag and field that the scripts look up or use. Materials are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using cyrivan.AVK;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const int PathCount = 6;

    public static void Register()
    {
        Host.AddScene("Menu", Menu);
        // MenuController loads the round under these names too.
        foreach (string name in new[] { "Game", "ChallengeScene", "PlayScene" })
            Host.AddScene(name, Game);
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        return made;
    }

    private static GameObject[] Many(string name, int count, GameObject parent, Func<int, bool> active, params Type[] components)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject made = Make(name + i, parent, active: active(i));
            foreach (Type type in components)
                made.AddComponent(type);
            return made;
        }).ToArray();
    }

    // Gives every unset panel, text, button, toggle, slider and settings group of a script an
    // object of its own under the script's object; panels start hidden.
    private static void Wire(object script, GameObject parent, params string[] skip)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            Type type = field.FieldType;
            if (field.GetValue(script) != null || skip.Contains(field.Name) || !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                continue;
            if (type == typeof(GameObject))
                field.SetValue(script, Make(field.Name, parent, active: false));
            else if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Namespace == "UnityEngine.UI")
                field.SetValue(script, Make(field.Name, parent).AddComponent(type));
            else if (type.IsNested && type.GetCustomAttribute<SerializableAttribute>() != null)
            {
                object group = Activator.CreateInstance(type);
                field.SetValue(script, group);
                Wire(group, parent);
            }
        }
    }

    private static GameObject Shown(GameObject panel, params Type[] components)
    {
        panel.SetActive(true);
        foreach (Type type in components)
            panel.AddComponent(type);
        return panel;
    }

    private static GameObject MainCamera(Vector3 at)
    {
        GameObject camera = Make("Main Camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.transform.position = at;
        return camera;
    }

    private static void Menu()
    {
        GameObject camera = MainCamera(new Vector3(0, 5, -20));
        camera.AddComponent<CameraAround>().target = Make("CameraTarget").transform;
        Make("Ads").AddComponent<Ads>();

        GameObject controller = Make("MenuController");
        var menu = controller.AddComponent<MenuManager>();
        var menuController = controller.AddComponent<MenuController>();
        menuController.publisherName = "ExampleStudio";
        // The scripts' first indexes are 1, so the second of each choice is the one shown.
        Func<int, bool> second = i => i == 1;
        menu.primaryWeps = Many("primaryWep", 4, controller, second);
        menu.secondaryWeps = Many("secondaryWep", 4, controller, second);
        menu.maps = Many("map", 4, controller, second);
        foreach (GameObject choice in menu.primaryWeps.Concat(menu.secondaryWeps).Concat(menu.maps))
            Make("Lock", choice, active: false).AddComponent<Button>();
        menu.modes = Many("mode", 3, controller, second);
        menu.weather = Many("weather", 3, controller, second);
        menu.diff = Many("diff", 3, controller, second);
        menu.mapPanels = Many("mapPanel", 4, controller, second);
        Wire(menu, controller);
        Wire(menuController, controller);
        Shown(menu.dinamicPanel, typeof(Animator));
        Shown(menu.bannerPanel);
        menu.toGameMode.AddComponent<Button>();
        menu.ammoBuyButton.AddComponent<Button>();

        GameObject rewards = Make("RewardItems");
        var rewardItems = rewards.AddComponent<RewardItems>();
        rewardItems.publisherName = "ExampleStudio";
        rewardItems.packageName = "com.example.carcombat";
        Wire(rewardItems, rewards);
    }

    private static WaypointPath Path(string name, Vector3 at, params Vector3[] waypoints)
    {
        GameObject path = Make(name);
        path.transform.position = at;
        for (int i = 0; i < waypoints.Length; i++)
            Make("WP" + i, path).transform.position = at + waypoints[i];
        return path.AddComponent<WaypointPath>();
    }

    private static GameObject Car(string name, string tag, string colliderTag)
    {
        GameObject car = Make(name, tag: tag);
        car.AddComponent<MyOptions>().check = new bool[PathCount];
        GameObject body = Make("Body", car);
        Make("Collider", body, colliderTag).AddComponent<Collider>();
        return car;
    }

    private static void Game()
    {
        GameObject camera = MainCamera(new Vector3(0, 10, -15));
        GameObject arrow = Make("Arrow", camera);
        arrow.transform.position = camera.transform.position;
        arrow.AddComponent<ArrowHelper>().topArrow = arrow;

        GameObject managerObject = Make("GameManager");
        var manager = managerObject.AddComponent<GameManager>();
        Wire(manager, managerObject);
        Shown(manager.dinamicPanel, typeof(Animator));
        Shown(manager.bannerPanel);
        manager.worldsPrefabs = Many("world", 4, managerObject, i => true);
        manager.skyboxes = Enumerable.Range(0, 4).Select(i => new Material { name = "skybox" + i }).ToArray();
        manager.cameras = Enumerable.Range(0, 3).Select(i => Make("cameraPoint" + i, managerObject).transform).ToArray();
        for (int i = 0; i < 3; i++)
            manager.cameras[i].position = new Vector3(0, 5 + 5 * i, -10 - 5 * i);

        var gates = Enumerable.Range(0, PathCount).Select(i => new Vector3(
            100 * (float)Math.Cos(i * Math.PI / 3), 0, 100 * (float)Math.Sin(i * Math.PI / 3))).ToArray();
        manager.paths = gates.Select((at, i) => Path("path" + i, at, new Vector3(-5, 0, 0), Vector3.zero, new Vector3(5, 0, 0))).ToArray();
        foreach (WaypointPath path in manager.paths)
            path.gameObject.AddComponent<MyWayPointScript>();
        manager.pathLong = Path("pathLong", Vector3.zero, gates);
        manager.wpParticles = Many("wpParticles", PathCount, managerObject, i => true);
        manager.wpParticlesRed = Many("wpParticlesRed", PathCount, managerObject, i => false);

        GameObject player = Car("AssaultBuggyPlayer", "Player", "PlayerCollider");
        player.AddComponent<PlayerEntity>().mHealth = 1000;
        player.AddComponent<EntityRegen>().regenPerTick = 1;
        GameObject turret = player.transform.FindChild("Body").gameObject;
        turret.AddComponent<GunRocketTurretController>();
        // Secondary slot 0 stands for no secondary weapon, so it is hidden.
        manager.primaryWeapons = Many("primaryWeapon", 4, turret, i => true, typeof(Weapon));
        manager.secondaryWeapons = Many("secondaryWeapon", 4, turret, i => i > 0, typeof(Weapon));
        manager.priProjectilePrefab = Many("priProjectile", 4, null, i => false, typeof(Projectile));
        manager.secProjectilePrefab = Many("secProjectile", 4, null, i => false, typeof(Projectile));
        manager.secondaryWeaponGUI = Many("secondaryWeaponGUI", 2, managerObject, i => true);

        for (int i = 0; i < 4; i++)
        {
            GameObject car = Car("AICar" + i, "Cars", "EnemyCollider");
            car.transform.position = new Vector3(3 * i + 3, 0, 0);
            car.AddComponent<Entity>().mHealth = 1000;
            car.AddComponent<AggressivePathFollowerAI>();
        }

        GameObject canvas = Make("Canvas");
        Wire(canvas.AddComponent<CanvasController>(), canvas, "player");
    }
}
