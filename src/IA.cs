/*
 * Base for enemies that run a small state machine. Each frame while the player is alive, the
 * current state's Update runs, then its Reason returns the next state, either itself or a new one
 * already started. Subclasses must set current before Start, which finds the Player and
 * ParticlePool objects by name and binds the first state.
 */
using UnityEngine;

public abstract class IA : MonoBehaviour {

    public int Damage = 1;
    public int points = 150;
  public GameObject SpecialDeathFireworks;
  public static bool UseSpecialDeath = false;
  public static GameObject player = null;
  public static Transform particlePool = null;
  [System.NonSerialized]
  public Animator anim;

  protected IA()
  {
  }

  protected State current;

  public virtual void Start ()
  {
    player = GameObject.Find("Player");
    particlePool = GameObject.Find("ParticlePool").transform;
    anim = GetComponent<Animator>();
    current.Start(this);
  }

  public virtual void Update ()
  {
    if (!Player.Alive)
      return;

    current.Update();
    current = current.Reason();
  }

  public virtual void OnDestroy ()
  {
    // A closing scene spawns nothing, as what it spawned would be left over into the next one.
    if (UseSpecialDeath && gameObject.scene.isLoaded)
    {
      GameObject go = Instantiate(SpecialDeathFireworks, transform.position, Quaternion.identity) as GameObject;
      go.transform.SetParent(particlePool, true);
      ParticleSystem ps = go.GetComponentInChildren<ParticleSystem>();
      ps.Emit(1);
    }
  }

  public virtual void Animate (float vert)
  {
    anim.SetFloat("VerticalSpeed", vert);
  }

  public class State
  {
    public IA reference;

    public State()
    {
    }

    /// <summary>
    /// Binds the state to its enemy and returns the state itself, so a transition can be written as
    /// new X().Start(reference).
    /// </summary>
    public virtual State Start(IA parent)
    {
      reference = parent;
      return this;
    }

    public virtual void Update()
    {      
    }

    public virtual State Reason()
    {
      return this;
    }
  }
}
