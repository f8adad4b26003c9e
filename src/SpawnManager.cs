/*
 * Spawns enemies into MobPool at child spawn points away from the player. It spawns at a fixed
 * random rate or follows timed waves. Start finds the pool and player, gathers spawn points, and
 * optionally loads waves from a tab-separated asset and prepares the first. Update releases each
 * wave's due events and moves on after a wave's end, generating new waves when the loaded ones run
 * out. All timing is real time since Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour {
    [System.NonSerialized]
    public Transform mobPool;

    private Transform[] spawnersLocation;
    private Transform player;
    private float lastSpawnTime;
    private float startTime;
    public GameObject[] MobPrefabs;

    public float SpawnRate = 0.75f;
    public float MaxDistanceFromPlayer = 3f;
    public int minEndDifficulty = 22;
    public int maxEndDifficulty = 23;
    public TextAsset levelMatrix;
    public List<Wave> waves;
    public bool randomSpawn;
    //bool de debug
    static public bool RandomSpawn;

	/// <summary>
	/// Static, so it keeps its value across scene loads until Start sets it back to the first wave.
	/// Start and Update index waves with it directly.
	/// </summary>
	public static int currentWave=0;

	// Use this for initialization
	private void Start () {
        // find object in the scene
        if (!mobPool) {
            mobPool = GameObject.Find("MobPool").transform;
        }
        if (!player) {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }

        //recover spawn liste
        spawnersLocation = GetComponentsInChildren<Transform>(false);
        
        currentWave = 0;
        if (levelMatrix) {
            LoadLevelMatrix();
            waves[currentWave].Init();
        }
        lastSpawnTime = Time.realtimeSinceStartup;
        startTime = lastSpawnTime;

	}

    // Update is called once per frame
    private void Update () {
        if (!Player.Alive) {
            return;
        }

        float time = Time.realtimeSinceStartup;

        if (levelMatrix && (randomSpawn || RandomSpawn)) {
            // One spawn every 1/SpawnRate seconds: at 0.75 that is about every 1.33 s. Random mode
            // still needs a levelMatrix assigned.
            if (time - lastSpawnTime > 1.0 / SpawnRate) {
                lastSpawnTime = time;
                GameObject mob = Instantiate(MobPrefabs[Random.Range(0, MobPrefabs.Length)], spawnersLocation[GetSpawner(player.position)].position, Quaternion.identity)as GameObject;
                mob.transform.SetParent(mobPool, true);
                mob.transform.position -= Vector3.forward * 0.05f;
            }
        } else {
            if (time - startTime > waves[currentWave].start) {
	            int mob = -1;
	            // Drains every event already due this frame, so a long frame can spawn several
	            // mobs at once.
	            while((mob = waves[currentWave].GetSpawn(time - startTime))!=-1){
	                GameObject g = Instantiate(MobPrefabs[mob], 
	                	spawnersLocation[GetSpawner(player.position)].position, 
	                	Quaternion.identity)as GameObject;
	                g.transform.SetParent(mobPool, true);
	            }	

	            if(time - startTime > waves[currentWave].end){
	            	currentWave++;
	            	if(waves.Count <= currentWave){
	            		Wave newWave = new Wave();
	            		// A generated wave starts 3 s after the previous one ends and lasts 7 s.
	            		// Its target difficulty cycles from minEndDifficulty to maxEndDifficulty:
	            		// with 22 and 23, wave 5 gets 23 and wave 6 gets 22.
	            		newWave.start = waves[currentWave - 1].end + 3f;
	            		newWave.end = newWave.start + 7f;
	            		newWave.Generate(minEndDifficulty + currentWave % (maxEndDifficulty - minEndDifficulty + 1));
	            		waves.Add(newWave);
	            	}
	            	waves[currentWave].Init();
	            }
        	}
        }
    }

    private int GetSpawner(Vector3 playerPos) {
        int d = Random.Range(1, spawnersLocation.Length);

        // Redraws until a spawner lies at least MaxDistanceFromPlayer away, so at least one such
        // spawner must exist for this to return.
        while ((playerPos - spawnersLocation[d].position).sqrMagnitude < MaxDistanceFromPlayer * MaxDistanceFromPlayer) {
            d = Random.Range(1, spawnersLocation.Length);
        }

        return d;
    }

    private void LoadLevelMatrix() {
        string[] lines = levelMatrix.text.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        ArrayList loaded = new ArrayList();

        // Row 0 is a header. Each row holds tab-separated start, end, four mob counts and
        // difficulty. RemoveEmptyEntries drops blank cells, which shifts later values left, and a
        // short or non-integer row throws.
        for (int l = 1; l < lines.Length; l++) {
            string[] elems = lines[l].Split("\t".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            Wave wave = new Wave();

            wave.start = int.Parse(elems[0]);
            wave.end = int.Parse(elems[1]);
            for(int i = 0; i<wave.mobs.Length; i++)
	            wave.mobs[i] = int.Parse(elems[2+i]);
            wave.difficulty = int.Parse(elems[6]);

            loaded.Add(wave);
        }

        waves = new List<Wave>((Wave[])loaded.ToArray(typeof(Wave)));
    }
}
