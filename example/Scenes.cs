// The scenes of the build, as Unity's scene files would hold them: built in code from the real classes of
// src/ with the inspector's values, and registered with the stand-in's SceneManager under their names.
using System.IO;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Scenes {
    /// <summary>
    /// Overlay sprites built in Game. The tests find White and Black by name, and Psyche is looked
    /// up by name below to be tagged Fond.
    /// </summary>
    public static readonly string[] Overlays = { "White", "Black", "Psyche" };
    static string table;

    public static void Register(string levelTable) {
        // Only the path is kept. The file is read each time Game builds the scene, so a changed
        // table takes effect on the next load.
        table = levelTable;
        Host.Scene("Intro", Intro);
        Host.Scene("Menu", Menu);
        Host.Scene("Game", Game);
        Host.Scene("GameOver", GameOver);
    }

    static void Intro() {
        GameObject go = new GameObject("AutoPlay");
        go.AddComponent<AutoPlay>().stat = go;
    }

    static void Menu() {
        new GameObject("Music").AddComponent<PlayZik>();
        GameObject buttons = new GameObject("Buttons");
        buttons.AddComponent<ChangeScene>();
        buttons.AddComponent<PlaySoundOnClick>();
    }

    static void GameOver() {
        GameObject go = new GameObject("GameOver");
        go.AddComponent<DisplayScore>();
        go.AddComponent<ChangeScene>();
    }

    /// <summary>
    /// A sprite, with a box of that size when it is given.
    /// </summary>
    static GameObject Sprite(GameObject go, float width = 0, float height = 0, bool trigger = false) {
        go.AddComponent<SpriteRenderer>();
        // A width of 0 means no collider, and the height is then unused.
        if (width > 0) {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = trigger;
        }
        return go;
    }

    static T Shot<T>(string name, float size) where T : Projectile {
        return Sprite(Host.Prefab(name), size, size, true).AddComponent<T>();
    }

    static T Enemy<T>(string name, int hp, GameObject fireworks) where T : IA {
        // Only the Cocaid's box is a trigger; the other enemies collide as solids.
        GameObject go = Sprite(Host.Prefab(name), 0.8f, 0.8f, typeof(T) == typeof(Cocaid));
        go.AddComponent<Character>().HP = hp;
        go.AddComponent<Animator>();
        T ia = go.AddComponent<T>();
        ia.SpecialDeathFireworks = fireworks;
        return ia;
    }

    static void Wall(float x, float y, float width, float height) {
        GameObject wall = Sprite(new GameObject("Wall"), width, height);
        wall.tag = "Wall";
        wall.transform.position = new Vector3(x, y, 0);
    }

    static void Game() {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // The three effects start off and the trips turn them on: the smoke turns on the first two
        // and the LSD puddle turns on the bloom.
        cam.AddComponent<VignetteAndChromaticAberration>().enabled = false;
        cam.AddComponent<TiltShift>().enabled = false;
        cam.AddComponent<BloomOptimized>().enabled = false;

        GameObject fireworks = Host.Prefab("Fireworks");
        Sprite(Host.Prefab("Sparks")).AddComponent<ParticleSystem>().transform.SetParent(fireworks.transform, true);
        Projectile shot = Shot<Projectile>("Projectile", 0.3f);
        Seringue seringue = Shot<Seringue>("Seringue", 0.3f);
        seringue.Speed = 4;
        seringue.Damage = 1;
        WeedSmoke smoke = Shot<WeedSmoke>("WeedSmoke", 2);
        smoke.gameObject.AddComponent<Animator>();

        Zonweed zonweed = Enemy<Zonweed>("Zonweed", 2, fireworks);
        zonweed.prefabSmoke = smoke.gameObject;
        HeyRobin robin = Enemy<HeyRobin>("HeyRobin", 4, fireworks);
        robin.SeringuePrefab = seringue.gameObject;
        LSDF lsdf = Enemy<LSDF>("LSDF", 4, fireworks);
        lsdf.prefabLSDFlaque = Shot<LSDFlaque>("LSDFlaque", 1).gameObject;
        lsdf.gameObject.tag = "LSDF";
        Cocaid cocaid = Enemy<Cocaid>("Cocaid", 6, fireworks);
        cocaid.CrottePrefab = Shot<Coco>("Coco", 0.5f).gameObject;
        // The Cocaid's Animator reports DeadState while its bool Dead is true. The map is shared
        // by its clones.
        cocaid.GetComponent<Animator>().states["DeadState"] = "Dead";

        GameObject player = Sprite(new GameObject("Player"), 0.8f, 0.8f);
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<Player>().life = new Texture();
        Character_Controller controller = player.AddComponent<Character_Controller>();
        controller.Speed = 4;
        // In the tests the player stops at x = -8, inside the walls' inner faces at ±8.5.
        controller.roomSize = new Vector2(8, 4.5f);
        CharacterShooter shooter = player.AddComponent<CharacterShooter>();
        shooter.projectilePrefab = shot.gameObject;
        shooter.shootingEvent = "Play_Shoot";
        // Up, Down, Left, Right, UpLeft, UpRight, DownLeft, DownRight; Down is +y.
        shooter.shootingOrigin = new Vector3[] {
            new Vector3(0, -0.5f, 0), new Vector3(0, 0.5f, 0), new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 0),
            new Vector3(-0.4f, -0.4f, 0), new Vector3(0.4f, -0.4f, 0), new Vector3(-0.4f, 0.4f, 0), new Vector3(0.4f, 0.4f, 0) };

        new GameObject("ProjectilePool");
        new GameObject("MobPool");
        new GameObject("ParticlePool");
        foreach (string overlay in Overlays)
            Sprite(new GameObject(overlay));
        GameObject.Find("Psyche").tag = "Fond";
        // Walls are 1 thick and centred at ±9 and ±5.5, so their inner faces lie at x = ±8.5 and y
        // = ±5.
        Wall(-9, 0, 1, 12);
        Wall(9, 0, 1, 12);
        Wall(0, -5.5f, 20, 1);
        Wall(0, 5.5f, 20, 1);

        SpawnManager spawner = new GameObject("SpawnManager").AddComponent<SpawnManager>();
        spawner.levelMatrix = new TextAsset(File.ReadAllText(table));
        // The tests index this array as Zonweed 0, HeyRobin 1, LSDF 2, Cocaid 3, so keep this
        // order.
        spawner.MobPrefabs = new GameObject[] { zonweed.gameObject, robin.gameObject, lsdf.gameObject, cocaid.gameObject };
        // One spawn point inside each corner, each parented to the spawner.
        foreach (Vector3 corner in new[] { new Vector3(-7, -3.5f, 0), new Vector3(7, -3.5f, 0), new Vector3(-7, 3.5f, 0), new Vector3(7, 3.5f, 0) }) {
            GameObject point = new GameObject("SpawnPoint");
            point.transform.position = corner;
            point.transform.SetParent(spawner.transform, true);
        }

        // The tests find this object only when the platform is Android.
        Sprite(new GameObject("TouchControls")).AddComponent<DeactivateOnWindows>();
    }
}
