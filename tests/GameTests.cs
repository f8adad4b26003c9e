using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using Xunit;

// One test for each thing that the game does, each through the scene that example/ builds for it.
public class GameTests {
    /// <summary>
    /// These are indexes into SpawnManager.MobPrefabs, read through Play.Prefab, so they must
    /// follow that array's order, the same order as the level table's columns.
    /// </summary>
    const int Zonweed = 0, HeyRobin = 1, LSDF = 2, Cocaid = 3;

    /// <summary>
    /// GameObject.Find gives null for a missing or inactive object, so this throws
    /// NullReferenceException rather than returning a position.
    /// </summary>
    static Vector3 Position(string name) { return GameObject.Find(name).transform.position; }

    /// <summary>
    /// The player dies and the fade ends in the GameOver scene, which holds nothing of the game.
    /// </summary>
    static void Die() {
        // HP is set first so that CheckLive finds the player dead.
        Play.Hero().HP = 0;
        Play.Hero().CheckLive();
        Host.Run(2.1f);
        // Comparing the names of every Host object shows that no mob, shot, pool or player was
        // left over from the Game scene.
        Assert.Equal(new[] { "GameOver" }, Host.Objects.Select(o => o.name));
    }

    /// <summary>
    /// The player dies mid-trip and plays again from the GameOver screen, where the hazard trips them anew.
    /// </summary>
    static void TripsAgainAfterDyingMidTrip(System.Func<GameObject> hazard) {
        // Spawned on the player's own position, so the hazard touches them on the next frame.
        Play.Spawn(hazard(), Position("Player").x, Position("Player").y);
        Host.Frame();
        Die();
        GameObject.Find("GameOver").GetComponent<ChangeScene>().ChangeTo("Game");
        Host.Frame();
        Play.Spawn(hazard(), Position("Player").x, Position("Player").y);
        Host.Frame();
        // The score equals one trip's -50, as in each hazard test's first check, so the score from
        // before dying is not kept and the new hazard starts its trip again.
        Assert.Equal(-50, Player.Score);
    }

    [Fact]
    public void IntroPlaysTheFilmAndTwoFramesLaterStartsTheMenuMusicAndLoadsTheMenu() {
        // PlayZik.flag is static, so a value left by an earlier test would carry over. Each music
        // test clears it before loading.
        PlayZik.flag = false;
        Play.Load("Intro");
        // The film line appears after the first frame and the music only after the third. The
        // check after the second frame shows that the music does not start early.
        Host.Frame();
        Assert.Contains("film: intro.mp4", Play.Text);
        Host.Frame();
        Assert.DoesNotContain("Play_Music", Play.Text);
        Host.Frame();
        // Carriage returns are stripped so that the three lines match in this order under either
        // newline convention.
        Assert.Contains("state: Music_States = Menu\nsound: Play_Music\nscene: Menu", Play.Text.Replace("\r", ""));
        Host.Run(2);
        Assert.Equal("Menu", Host.scene);
        // A single Play_Music two seconds later shows that loading the menu did not start a second
        // copy.
        Assert.Equal(1, Play.Count("sound: Play_Music"));
    }

    [Fact]
    public void MenuMusicStartsOnceAfterItsDelayAndSurvivesSceneLoads() {
        PlayZik.flag = false;
        Play.Load("Menu");
        // The music is missing after 0.9 s and present after 0.9 + 0.3 = 1.2 s, so its delay lies
        // between the two.
        Host.Run(0.9f);
        Assert.DoesNotContain("Play_Music", Play.Text);
        Host.Run(0.3f);
        Assert.Equal(1, Play.Count("sound: Play_Music"));
        // The object is kept so that, after the scene change, its implicit bool can show it was
        // never destroyed.
        GameObject music = GameObject.Find("Music");
        GameObject.Find("Buttons").GetComponent<ChangeScene>().ChangeTo("GameOver");
        Host.Run(2);
        Assert.True(music);
        Assert.Equal(1, Play.Count("sound: Play_Music"));
        // set by the menu's ChangeScene, PlayZik, and the game over's ChangeScene
        Assert.Equal(3, Play.Count("state: Music_States = Menu"));
    }

    [Fact]
    public void ButtonsPlayASoundChangeTheSceneAndQuit() {
        Play.Load("Menu");
        Host.Frame();
        GameObject buttons = GameObject.Find("Buttons");
        buttons.GetComponent<PlaySoundOnClick>().play("Play_Click");
        Assert.Contains("sound: Play_Click", Play.Text);
        buttons.GetComponent<ChangeScene>().Quit();
        // hasQuit only records the call, so the test process keeps running.
        Assert.True(Application.hasQuit);
        // An unknown scene name leaves the Menu loaded instead of failing.
        buttons.GetComponent<ChangeScene>().ChangeTo("Nowhere");
        Host.Frame();
        Assert.Equal("Menu", Host.scene);
        buttons.GetComponent<ChangeScene>().ChangeTo("Game");
        Host.Frame();
        Assert.Equal("Game", Host.scene);
    }

    [Fact]
    public void TouchControlsShowOnlyOnAndroidWhereTheirSticksMoveAndShoot() {
        // The first load uses Play.Load's default platform, WindowsPlayer.
        Play.Load("Game");
        Assert.Null(GameObject.Find("TouchControls"));
        Play.Load("Game", platform: RuntimePlatform.Android);
        Assert.NotNull(GameObject.Find("TouchControls"));
        // The touch axes push right while the keyboard axes push left and shoot up. The player
        // ending at x = 4 and the shot flying right at y = 0 show that, on Android, the touch
        // sticks are the ones read.
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        CrossPlatformInputManager.SetAxis("HorizontalShoot", 1);
        Input.SetAxis("Horizontal", -1);
        Input.SetAxis("VerticalShoot", 1);
        Host.Run(1);
        Assert.Equal(4, Position("Player").x, 1);
        Projectile shot = Play.All<Projectile>().First();
        Assert.True(shot.transform.position.x > 4);
        Assert.Equal(0, shot.transform.position.y, 3);
    }

    [Fact]
    public void ThePlayerMovesAtUnitSpeedFacesFourWaysStaysInTheRoomAndCanBeDelayed() {
        Play.Load("Game");
        Host.Frame();
        Transform player = GameObject.Find("Player").transform;
        Input.SetAxis("Horizontal", 0.4f);
        Host.Run(0.5f);
        // A horizontal input of 0.4 leaves the player at the origin.
        Assert.Equal(Vector3.zero, player.position);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Host.Run(0.5f);
        // Each axis gets 1.414 = 4 × 0.5 s × 0.707, so the diagonal is normalized and the speed is
        // 4 per second.
        Assert.Equal(1.414f, player.position.x, 2);
        Assert.Equal(1.414f, player.position.y, 2);
        Assert.Equal((int)Direction.Right, player.GetComponent<Animator>().parameters["Orientation"]);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Input.SetAxis("Horizontal", -1);
        Input.SetAxis("Vertical", 0);
        Host.Run(4);
        // From x ≈ 1.41, moving at 4 per second for 4 s would pass -14, so -8 is where the room's
        // left edge stops the player.
        Assert.Equal(-8, player.position.x);
        Assert.Equal((int)Direction.Left, player.GetComponent<Animator>().parameters["Orientation"]);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);

        Input.SetAxis("Horizontal", 1);
        // SetDelay is static. It is turned off at the end so that later tests are not affected.
        Character_Controller.SetDelay(true);
        Host.Run(1);
        float x = player.position.x;
        Input.SetAxis("Horizontal", -1);
        // After 0.3 s the player still moves right on the old input, and by 0.8 s it moves left,
        // so the delay lies between the two.
        Host.Run(0.3f);
        Assert.True(player.position.x > x);
        x = player.position.x;
        Host.Run(0.5f);
        Assert.True(player.position.x < x);
        Character_Controller.SetDelay(false);
    }

    [Fact]
    public void ShotsLeaveAtTheirRateFromTheirOffsetAndScoreTimesTheComboButNeverHitTheShooter() {
        Play.Load("Game");
        Input.SetAxis("HorizontalShoot", 1);
        // Frames are stepped one at a time so that the first shot is caught on the frame it
        // appears.
        while (Play.Count("sound: Play_Shoot") == 0)
            Host.Frame();
        // With the player at the origin, the shot leaves from 0.5 units to its right.
        Assert.Equal(new Vector3(0.5f, 0, 0), Play.All<Projectile>().Single().transform.position);
        // The second shot is still missing after 0.45 s and present after 0.55 s, so the fire
        // interval falls between those times.
        Host.Run(0.45f);
        Assert.Equal(1, Play.Count("sound: Play_Shoot"));
        Host.Run(0.1f);
        Assert.Equal(2, Play.Count("sound: Play_Shoot"));

        // The first kill scores 150 at combo 1 and the second 300 at combo 2: 150 times the combo.
        Play.Spawn(Play.Prefab(Zonweed), 4, 0);
        Host.Run(1);
        Assert.Equal(150, Player.Score);
        Play.Spawn(Play.Prefab(Zonweed), 4, 0);
        Host.Run(1);
        Assert.Equal(150 + 300, Player.Score);
        Assert.Equal(2, Player.Combo);
        // Full HP shows that the player's own shots never hurt them.
        Assert.Equal(10, Play.Hero().HP);
        Assert.Empty(Play.All<Zonweed>());
        Input.SetAxis("HorizontalShoot", 0);
        Host.Run(1);
        // Comparing exact types counts only plain Projectile objects, not types derived from it.
        Assert.DoesNotContain(Play.All<Projectile>(), p => p.GetType() == typeof(Projectile));
    }

    [Fact]
    public void WavesSpawnTheTablesMobs() {
        Play.Load("Game", Play.Table);
        Host.Run(10.5f);
        // With includeInactive false, inactive mobs under MobPool are left out of the count.
        Assert.Equal(3, GameObject.Find("MobPool").GetComponentsInChildren<Zonweed>(false).Length);
        Assert.Equal(1, SpawnManager.currentWave);
    }

    [Fact]
    public void CocaidAimsDashesDroppingCocoIsStunnedByAWallThenHitsThePlayerAndDies() {
        Play.Load("Game");
        GameObject cocaid = Play.Spawn(Play.Prefab(Cocaid), 4, 0);
        Host.Run(2.1f);
        GameObject.Find("Player").transform.position = new Vector3(0, 3, 0);
        Host.Run(3);
        Assert.True(Play.All<Coco>().Length >= 2);
        Assert.Equal(true, cocaid.GetComponent<Animator>().parameters["Stun"]);
        Assert.Equal(1, Play.Count("sound: Play_Coke_Charge"));
        // After a further 5.1 s, a second charge has started and the stun is over.
        Host.Run(5.1f);
        Assert.Equal(2, Play.Count("sound: Play_Coke_Charge"));
        Assert.Equal(false, cocaid.GetComponent<Animator>().parameters["Stun"]);
        Host.Run(4.5f);
        Assert.Equal(9, Play.Hero().HP);
        Assert.Contains("sound: Play_Coke_Death", Play.Text);
        Assert.False(cocaid);
        Host.Run(5.5f);
    }

    [Fact]
    public void HeyRobinFiresAtThePlayerHurtsByTouchAndDiesInARingOfSeringues() {
        Play.Load("Game");
        GameObject robin = Play.Spawn(Play.Prefab(HeyRobin), 4, 0);
        Host.Run(1.1f);
        Transform shot = Play.All<Seringue>().Single().transform;
        float x = shot.position.x;
        Host.Frame();
        Assert.True(shot.position.x < x);
        Object.Destroy(robin);
        Host.Frame();
        Assert.Equal(6, Play.All<Seringue>().Length);

        TouchingHurtsAndKills(HeyRobin);
        // A live mob is left in place so that Die also shows it gone once GameOver loads.
        Play.Spawn(Play.Prefab(HeyRobin), 4, 0);
        Die();
    }

    static void TouchingHurtsAndKills(int mob) {
        // Spawned at the origin, where the player starts after loading, so contact comes within
        // the 0.1 s that follows.
        GameObject toucher = Play.Spawn(Play.Prefab(mob), 0, 0);
        Host.Run(0.1f);
        Assert.False(toucher);
        Assert.True(Play.Hero().HP < 10);
        // lets the trip that the remains start end
        Host.Run(6);
    }

    [Fact]
    public void LsdfBouncesOffWallsAndOtherLsdfLeavingPuddlesAndHurtsByTouch() {
        Play.Load("Game");
        // The two start only 0.5 apart, so they meet at once.
        GameObject a = Play.Spawn(Play.Prefab(LSDF), 3, 2), b = Play.Spawn(Play.Prefab(LSDF), 3.5f, 2);
        Host.Frame();
        // Each LSDF leaves one puddle as soon as it spawns.
        Assert.Equal(2, Play.All<LSDFlaque>().Length);
        // After 20 s of bouncing, both must still lie within x ±9 and y ±5.5.
        Host.Run(20);
        foreach (LSDF lsdf in Play.All<LSDF>()) {
            Assert.InRange(lsdf.transform.position.x, -9, 9);
            Assert.InRange(lsdf.transform.position.y, -5.5f, 5.5f);
        }
        int puddles = Play.All<LSDFlaque>().Length;
        // Destroying one LSDF adds exactly one more puddle.
        Object.Destroy(a);
        Host.Frame();
        Assert.Equal(puddles + 1, Play.All<LSDFlaque>().Length);

        TouchingHurtsAndKills(LSDF);
        Play.Spawn(Play.Prefab(LSDF), 4, 0);
        Die();
    }

    [Fact]
    public void ZonweedWalksAtThePlayerHurtsByTouchAndLeavesSmoke() {
        Play.Load("Game");
        GameObject weed = Play.Spawn(Play.Prefab(Zonweed), 3, 0);
        Host.Run(2);
        // From x = 3 to x = 2 in two seconds: 0.5 per second toward the player at the origin.
        Assert.Equal(2, weed.transform.position.x, 1);
        Host.Run(3);
        Assert.False(weed);
        Assert.Equal(9, Play.Hero().HP);
        Assert.Single(Play.All<WeedSmoke>());
        Host.Run(3.5f);
        Play.Spawn(Play.Prefab(Zonweed), 3, 0);
        Die();
    }

    [Fact]
    public void CocoStartsOneCocaineTripThatAHitRestarts() {
        Play.Load("Game");
        GameObject coco = Play.Prefab(Cocaid).GetComponent<Cocaid>().CrottePrefab;
        Play.Spawn(coco, 0, 0);
        Host.Frame();
        Assert.True(CharacterShooter.randomAim);
        Assert.Equal(-50, Player.Score);
        Assert.Equal(1, Play.Count("sound: Play_MV_laugh"));
        // An alpha inside (0.001, 0.8) means the White overlay is showing but not opaque.
        Assert.InRange(GameObject.Find("White").GetComponent<Renderer>().material.color.a, 0.001f, 0.8f);
        Input.SetAxis("HorizontalShoot", 1);
        Host.Run(1);
        // HorizontalShoot alone gives shots at y = 0, as in the touch test, so any shot off that
        // line comes from the random aim.
        Assert.Contains(Play.All<Projectile>(), p => Mathf.Abs(p.transform.position.y) > 0.01f);

        // The second Coco lands at about 3 s. The trip is still on at 7.5 s and off at 8.5 s, with
        // no second penalty or laugh, so the hit restarted the same trip.
        Host.Run(2);
        Play.Spawn(coco, 0, 0);
        Host.Run(4.5f);
        Assert.True(CharacterShooter.randomAim);
        Assert.Equal(-50, Player.Score);
        Assert.Equal(1, Play.Count("sound: Play_MV_laugh"));
        Host.Run(1);
        Assert.False(CharacterShooter.randomAim);
        Assert.Null(GameObject.Find("White"));
        Assert.Null(Coco.tripping);
        TripsAgainAfterDyingMidTrip(() => Play.Prefab(Cocaid).GetComponent<Cocaid>().CrottePrefab);
    }

    [Fact]
    public void SeringueHurtsDelaysTheControlsAndShowsThePsyche() {
        Play.Load("Game");
        Input.SetAxis("Horizontal", 1);
        Host.Run(0.5f);
        Play.Spawn(Play.Prefab(HeyRobin).GetComponent<HeyRobin>().SeringuePrefab, Position("Player").x, 0);
        Host.Frame();
        Assert.Equal(9, Play.Hero().HP);
        Assert.Equal(-50, Player.Score);
        // The Fond overlay shows at an alpha between 0.5 and 0.85.
        Assert.InRange(GameObject.FindGameObjectWithTag("Fond").GetComponent<Renderer>().material.color.a, 0.5f, 0.85f);
        Host.Run(0.5f);
        float x = Position("Player").x;
        // The switch to the left comes 0.5 s after the hit, while the trip still delays the
        // controls, so the player keeps drifting right.
        Input.SetAxis("Horizontal", -1);
        Host.Run(0.3f);
        Assert.True(Position("Player").x > x);
        Host.Run(5);
        Assert.Null(GameObject.FindGameObjectWithTag("Fond"));
        Assert.Null(Seringue.tripping);
        x = Position("Player").x;
        // Once the trip has ended, a switch to the right shows within 0.2 s, with no delay.
        Input.SetAxis("Horizontal", 1);
        Host.Run(0.2f);
        Assert.True(Position("Player").x > x);
        TripsAgainAfterDyingMidTrip(() => Play.Prefab(HeyRobin).GetComponent<HeyRobin>().SeringuePrefab);
    }

    [Fact]
    public void LsdPuddleBloomsTheCameraAndEnemiesDieInFireworks() {
        Play.Load("Game");
        Play.Spawn(Play.Prefab(LSDF).GetComponent<LSDF>().prefabLSDFlaque, 0, 0);
        Host.Frame();
        // The camera's BloomOptimized component is switched on for the trip.
        Assert.True(Camera.main.GetComponent<BloomOptimized>().enabled);
        Assert.Equal(-50, Player.Score);
        GameObject weed = Play.Spawn(Play.Prefab(Zonweed), 5, 0);
        Host.Frame();
        Object.Destroy(weed);
        Host.Frame();
        // The weed destroyed during the trip leaves a Fireworks clone under ParticlePool, emitting
        // one particle.
        Transform fireworks = GameObject.Find("Fireworks(Clone)").transform;
        Assert.Equal("ParticlePool", fireworks.parent.gameObject.name);
        Assert.Equal(1, fireworks.GetComponentInChildren<ParticleSystem>().particleCount);
        Host.Run(5.1f);
        Assert.False(Camera.main.GetComponent<BloomOptimized>().enabled);
        // The static IA.UseSpecialDeath has to be back to false, as well as the bloom being off,
        // once the trip ends.
        Assert.False(IA.UseSpecialDeath);
        Play.Spawn(Play.Prefab(Zonweed), 5, 0);
        TripsAgainAfterDyingMidTrip(() => Play.Prefab(LSDF).GetComponent<LSDF>().prefabLSDFlaque);
    }

    [Fact]
    public void WeedSmokeBlursTheCameraForItsTrip() {
        Play.Load("Game");
        GameObject smoke = Play.Spawn(Play.Prefab(Zonweed).GetComponent<Zonweed>().prefabSmoke, 0, 0);
        Host.Frame();
        Assert.True(Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled);
        Assert.True(Camera.main.GetComponent<TiltShift>().enabled);
        Assert.Equal(-50, Player.Score);
        Host.Run(1);
        Assert.Equal(0.2f, (float)smoke.GetComponent<Animator>().parameters["overDuration"], 1);
        // 1 + 2.1 = 3.1 s after the smoke appears, both camera effects are off and the trip is
        // cleared.
        Host.Run(2.1f);
        Assert.False(Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled);
        Assert.False(Camera.main.GetComponent<TiltShift>().enabled);
        Assert.Null(WeedSmoke.tripping);
        TripsAgainAfterDyingMidTrip(() => Play.Prefab(Zonweed).GetComponent<Zonweed>().prefabSmoke);
    }

    [Fact]
    public void HeartsAndScoreShowUntilDeathFadesToTheGameOver() {
        Play.Load("Game");
        Host.Run(1.1f);
        Assert.Equal(1, SpawnManager.currentWave);
        // GUI.textures counts the hearts drawn: ten at full HP, and seven after 3 damage.
        Assert.Equal(10, GUI.textures);
        Player player = Play.Hero();
        Assert.InRange(int.Parse(GUI.labels.Single()), player.TimeScore - 1, player.TimeScore);
        player.InflictDamage(3);
        Host.Frame();
        Assert.Equal(7, GUI.textures);
        Assert.Contains("sound: Play_MV_hit", Play.Text);

        // The wait of 2.1 s outlasts the invulnerability from the first hit, which
        // AHitWithinInvulnerabilityTimeTakesNoHp bounds between 1.9 and 2.1 s, so the 7 damage
        // counts.
        Host.Run(2.1f);
        player.InflictDamage(7);
        // The final score is read before CheckLive, as the kill score plus the time score.
        int score = Player.Score + player.TimeScore;
        player.CheckLive();
        Assert.Contains("state: Music_States = GameOver\nsound: Play_MV_death", Play.Text.Replace("\r", ""));
        Assert.Equal(score, Player.FinalScore);
        // A second after death, the label shows the final score and the Black overlay is about
        // half opaque. After 1.1 s more, the GameOver scene is loaded and currentWave is back to
        // 0.
        Host.Run(1);
        Assert.Equal(new[] { score.ToString() }, GUI.labels);
        Assert.Equal(0.5f, GameObject.Find("Black").GetComponent<Renderer>().material.color.a, 1);
        Host.Run(1.1f);
        Assert.Equal("GameOver", Host.scene);
        Assert.Equal(0, SpawnManager.currentWave);
    }

    [Fact]
    public void GameOverShowsTheLastScoreAndGoesBack() {
        Player.FinalScore = 1234;
        // timeScale starts at 0 so that the assertion can show the GameOver scene sets it back to
        // 1.
        Time.timeScale = 0;
        Play.Load("GameOver");
        Host.Frame();
        Assert.Equal(new[] { "Score : 1234" }, GUI.labels);
        Assert.Equal(1, Time.timeScale);
        GameObject.Find("GameOver").GetComponent<ChangeScene>().ChangeTo("Menu");
        Host.Frame();
        Assert.Equal("Menu", Host.scene);
    }

    [Fact]
    public void AHitWithinInvulnerabilityTimeTakesNoHp() {
        Play.Load("Game");
        Host.Frame();
        Player player = Play.Hero();
        // The hits land at 0 s, 1.9 s and 2.1 s. Only the first and the last count, so the
        // invulnerability ends between 1.9 and 2.1 s.
        player.InflictDamage(1);
        Host.Run(1.9f);
        player.InflictDamage(1);
        Assert.Equal(9, player.HP);
        Host.Run(0.2f);
        player.InflictDamage(1);
        Assert.Equal(8, player.HP);
    }
}
