/*
 * Holds the player's health, score and death sequence. Start resets the shared static game state
 * and hides the overlay objects. Damage goes through InflictDamage and then CheckLive, and the
 * first CheckLive at zero HP records FinalScore and clears Alive. Update then fades in the black
 * overlay over two seconds and loads the GameOver scene, while OnGUI draws one heart per HP and
 * the running score.
 */
using UnityEngine;

public class Player : Character {
  public int pointsPerSecond = 50;
  public static int Combo;
  public static int Score;
  public float invulnerabilityTime = 2;
    public float DeathTime;

    public static int FinalScore;

    private float invulnerabilityTimer = -1;
  /// <summary>
  /// Points for time survived since the last Start, so 10 seconds at 50 per second adds 500. It
  /// uses real time, so it keeps counting through timeScale changes.
  /// </summary>
  public int TimeScore{ get { return (int)((Time.realtimeSinceStartup - startTime) * pointsPerSecond);}}

  public Texture life;
  public Font fon;
  public GameObject black;
  public static bool Alive = true;
  public bool flag = true;

  private Material blackMaterial;
  private static float startTime;

  public static Player player;

  public override void Start ()
  {
    base.Start();
    flag = true;
    Alive = true;
    Score = 0;
    Combo = 0;
    Seringue.psyche = GameObject.FindGameObjectWithTag("Fond");
    Seringue.psyche.SetActive(false);
    Coco.fond = GameObject.Find("White");
    Coco.fond.SetActive(false);
    black = GameObject.Find("Black");
    black.SetActive(false);
    // A trip runs as a coroutine on the player and stops with it, so a trip that the last game's end
    // cut short is cleared here.
    Coco.tripping = Seringue.tripping = LSDFlaque.tripping = WeedSmoke.tripping = null;
    CharacterShooter.randomAim = IA.UseSpecialDeath = false;
    Character_Controller.SetDelay(false);
    player = this;
    startTime = Time.realtimeSinceStartup;
    GetComponent<Animator>().SetBool("Alive", true);
  }

  public override void Update ()
  {
    base.Update();
    if (invulnerabilityTimer > 0)
      invulnerabilityTimer -= Time.deltaTime;

    // flag makes this block run once, on the first dead frame, to capture the death time and the
    // overlay's material.
    if(!Alive && flag)
    {
        DeathTime = Time.realtimeSinceStartup;
        flag = false;
        black.SetActive(true);
        blackMaterial = black.GetComponent<Renderer>().material;
    }

    if(!Alive && !flag)
    {
      // The alpha rises from 0 to 1 over two seconds, reaching 0.5 one second after death. The
      // scene loads once more than two seconds have passed.
      blackMaterial.color = new Color(0, 0, 0, (Time.realtimeSinceStartup - DeathTime) / 2);
            SpawnManager.currentWave = 0;
        if (Time.realtimeSinceStartup - DeathTime > 2)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver");
        }
    }

	}

  public void InflictDamage (int val)
  {
    // Damage is ignored while dead or while invulnerabilityTimer is positive. A hit that lands
    // starts that timer at invulnerabilityTime.
    if (Alive && invulnerabilityTimer < 0)
    {
            AkSoundEngine.PostEvent ("Play_MV_hit", gameObject);
      HP -= val;
      Combo = 0;
      invulnerabilityTimer = invulnerabilityTime;
    }
  }

  void OnGUI ()
  {
    for(int i = 0; i < HP; i++)
    {
      GUI.DrawTexture(new Rect(Screen.width/3 + i * 45, 20, 40, 40),life,ScaleMode.ScaleToFit, true);
    }
      GUI.skin.label.font = fon;
      GUI.skin.label.fontSize = 30;
      if (Alive)
    GUI.Label(new Rect(Screen.width * 1.8f/3, 20, 200, 40), (Score + TimeScore).ToString());
      else
         GUI.Label(new Rect(Screen.width * 1.8f/3, 20, 200, 40), FinalScore.ToString());
  }

  public override void CheckLive()
  {
    // The Alive check means a later hit at zero HP does not record the score again.
    if (Alive && HP <= 0)
        {
            AkSoundEngine.SetState("Music_States", "GameOver");
            AkSoundEngine.PostEvent("Play_MV_death", gameObject);
      FinalScore = Score + TimeScore;
            GetComponent<Animator>().SetBool("Alive", false);
      Alive = false;
    }
  }
}
