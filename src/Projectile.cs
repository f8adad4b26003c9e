/*
 * A moving shot. Each frame it moves along its direction. When it touches a Character that is not
 * its Shooter, it raises combo and score, deals Damage and removes itself. Walls also remove it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Projectile : MonoBehaviour {
    public float Speed = 10f;
    public int Damage = 2;

    private Vector3 direction;
    private Direction orientation;
    private Shooter sender;

    public void SetDirection(Vector3 dir) {
        direction = dir;
        orientation = DirectionUtility.Vector2Direction(dir);
    }

    public void SetSender(Shooter send) {
        sender = send;
    }

    public virtual void Start() {

    }

    public virtual void Update() {
        if (!Player.Alive) {
            return;
        }

        // Direction is not normalised here, so its length scales the speed. Movement pauses while
        // the player is dead.
        transform.position += direction * Speed * Time.deltaTime;
    }

    // hit another character
    private void OnTriggerEnter2D(Collider2D other) {
        if (!Player.Alive) {
            return;
        }

        Character c = other.gameObject.GetComponent<Character>();
        if (c) {
            Shooter shooter = other.gameObject.GetComponent<Shooter>();
            if (!shooter || shooter != sender) {
            	if (!Player.Alive) {
            	    return;
            	}
                Player.Combo += 1;
            	// Combo rises first: with points 10 and combo going from 2 to 3, this adds 30. The
            	// target must carry an IA component.
            	Player.Score += c.GetComponent<IA>().points * Player.Combo;

                c.HP -= Damage;
                c.CheckLive();
    
                Destroy(gameObject);
            }
        } else if (other.gameObject.CompareTag("Wall")) {
            Destroy(gameObject);
        }
    }
}
