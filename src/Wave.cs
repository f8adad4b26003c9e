/*
 * A wave has start and end times and a count per mob type. Init turns the counts into spawn events
 * at random, time-sorted offsets, and GetSpawn hands them out in order. Generate adds mobs at
 * random until the weighted difficulty reaches a target.
 */
using UnityEngine;
using System.Collections;


public class Wave{
	public struct SpawnEvent{
		public int natureMob;
		public float timeSpawn;

		public SpawnEvent(int mob, float time){
			natureMob = mob;
			timeSpawn = time;
		}
	}

	public float start;
	public float end;
	public int difficulty;
	public int[] mobs = new int[4];

	public ArrayList Events;

	public class Comp : IComparer{
		int IComparer.Compare(System.Object x, System.Object y){
			return ((SpawnEvent)x).timeSpawn.CompareTo(((SpawnEvent)y).timeSpawn);
		}
	}

	public static int[] values = {1,2,3,5};

	public void Generate(int dif){
		for(int difficulty = CalculateDifficulty();
			difficulty < dif; 
			difficulty = CalculateDifficulty()){
			//reduce values size
			for(int i = mobs.Length - 1; values[i] > dif - difficulty; i--);
			//add mob
			int choice = GetMob(Random.Range(0.0f, 1.0f));
			mobs[choice]++;
		}
		difficulty = CalculateDifficulty();
	}

	public int GetMob(float ran){
		if(ran < 0.55)
			return 0;
		else if(ran < 0.85)
			return 1;
		else if(ran < 0.95)
			return 2;
		else
			return 3;
	}

	public void Init(){
		Events = new ArrayList();

		for(int i = 0; i < mobs.Length; i++){
			for(int j = 0; j < mobs[i]; j++){
				Events.Add(new SpawnEvent(i, Random.Range(0.0f, end - start)));
			}
		}
			
		Events.Sort(new Comp());
	}

	public int MobCount(){
		int count = 0;

		for(int i = 0; i< mobs.Length; i++)
			count += mobs[i];

		return count;
	}

	public int CalculateDifficulty(){
		int difficulty = 0;
		for(int i = 0; i < mobs.Length; i++)
			difficulty += mobs[i] * values[i];
		
		return difficulty;
	}

	public int GetSpawn(float currentTime){
		if(Events.Count <= 0)
			return -1;
		
		// Needs Events from Init. Offsets count from start, so an event at 2.5 in a wave starting
		// at 10 is returned once currentTime passes 12.5.
		if(currentTime > start + ((SpawnEvent)Events[0]).timeSpawn){
			int type = ((SpawnEvent)Events[0]).natureMob;
			Events.RemoveAt(0);
			return type;
		}else
			return -1;
	}
}	
