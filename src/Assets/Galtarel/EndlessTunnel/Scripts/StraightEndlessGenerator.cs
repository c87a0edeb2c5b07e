/*
 * Builds an endless track by placing segment prefabs end to end along z and destroying the oldest.
 * The queue and position state live in statics shared by every generator. The starting generator
 * resets that state in Awake and pre-spawns segments. Each MoveToNextSegment call advances the
 * player's segment, spawns one more piece and raises the segment-change and end-of-list events.
 * Static helpers convert between lane indices and x positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StraightEndlessGenerator : MonoBehaviour
{
	public string generatorName = "default";
	public bool isStartingGenerator;
	public bool randomizedGeneration = true;

	public Segment[] segmentPrefabList;

	public static int currentNode = 0;
	
	public static int numberOfTracks = 32;
	public static float trackWidth = 0.2f;

    public static int generateAhead = 5;
	public static float startingGenerationZ = -5000;
	private static Queue<Segment> activeSegments = new Queue<Segment>();
	
	private static float currentSegmentPosition;
	private static Segment lastGeneratedSeg;
	private static Segment currentPlayerSegment;
	
	private static float currentGenerationZ;
	public static event System.Action OnSegmentChange;
	public static event System.Action OnGenerationListEOL;
	
	private int previousSegmentIdx;
	private Segment[] shuffledSegmentList;
		
	void Awake ()
	{
		if (isStartingGenerator)
			ResetGenerators ();
		
		ShuffleSegments();
		
		// Every generator resets the shared node counter here, including non-starting ones just
		// before they return.
		currentNode = 0;
		if (isStartingGenerator)
			currentNode = 0;
		else
			return;
		
		// Six calls, from i = -1 to 4. With generateAhead at 5, the fifth and sixth calls each
		// destroy the oldest piece, leaving four segments alive.
		for (int i = -1; i < generateAhead; i++)
			MoveToNextSegment ();
	}

	void ShuffleSegments()
	{
		shuffledSegmentList = GnatMisc.RandomPermutation (segmentPrefabList);
	}
	
	#region Statics
		public static StraightEndlessGenerator GetGeneratorByName(string name)
		{
			// generators is filled only by ResetGenerators.
			return generators.Where (g => g.generatorName == name).Where (g => g.GetComponent<StraightEndlessGenerator> ()).FirstOrDefault();
		}
		
		public static StraightEndlessGenerator GetFirstGenerator()
		{
			return generators.Where (g => g.isStartingGenerator == true).Where (g => g.GetComponent<StraightEndlessGenerator> ()).FirstOrDefault ();
		}
		
		public static StraightEndlessGenerator[] generators;
		
		
		private void SpawnSegment (int index)
		{
			Segment seg;
			if(randomizedGeneration)
				seg = shuffledSegmentList [index];
			else
				seg = segmentPrefabList [index];
			
			// Each piece starts at the running currentGenerationZ, which then grows by the
			// prefab's size (default 20), so pieces abut.
			GameObject nSegment = Instantiate (seg.gameObject, Vector3.forward * currentGenerationZ, Quaternion.Euler (seg.rotation)) as GameObject;
			
			Segment nSeg = new Segment (nSegment, seg.size);
			activeSegments.Enqueue (nSeg);
			
			nSegment.transform.parent = transform;
			nSegment.name = currentNode.ToString () + generatorName + "_" + seg.gameObject.name;
			currentNode++;
			lastGeneratedSeg = nSeg;
			currentGenerationZ += seg.size;
		}
		
		public static Segment lastGeneratedSegment {
			get { return lastGeneratedSeg; }
		}
		
		public static Segment oldestAliveSegment {
			get { return currentPlayerSegment; }
		}
		
		public static float currentNodePosition {
			get { return currentSegmentPosition; }
		}
		
		public static void ResetGenerators ()
		{
			activeSegments = new Queue<Segment> ();
			generators = (StraightEndlessGenerator[])FindObjectsOfType (typeof(StraightEndlessGenerator));
			currentSegmentPosition = startingGenerationZ; 
			currentGenerationZ = startingGenerationZ;
		}
	#endregion
	
	public void MoveToNextSegment ()
	{
		if (activeSegments.Count > 1) {
			// The queue's second entry becomes the player's segment, and currentNodePosition
			// becomes its far end (z plus size). Both are read before this call spawns or destroys
			// anything.
			currentPlayerSegment = activeSegments.ElementAt (1);
			currentSegmentPosition = currentPlayerSegment.gameObject.transform.position.z + currentPlayerSegment.size;
		}
		
		SpawnSegment ((previousSegmentIdx + 1) % segmentPrefabList.Length);
		previousSegmentIdx++;
		
		// Fires when the next index would wrap to 0. Reshuffling happens only inside this branch,
		// so only while a listener is subscribed.
		if((previousSegmentIdx+1) % segmentPrefabList.Length == 0 && OnGenerationListEOL != null)
        {
            OnGenerationListEOL.Invoke();
			if(randomizedGeneration)
				ShuffleSegments ();
		}
		
		if (activeSegments.Count >= generateAhead)
			Destroy (activeSegments.Dequeue ().gameObject);
		
		if (OnSegmentChange != null)
			OnSegmentChange ();
	}
	
	public static float TrackX (int track)
	{
		if (numberOfTracks % 2 == 0)
			return -trackWidth * numberOfTracks / 2 + trackWidth / 2 + trackWidth * track;
		
		return trackWidth * track - trackWidth * Mathf.FloorToInt (numberOfTracks / 2f);
	}
	
	public static int XTrack (float x)
	{
		// (numberOfTracks - 1) / 2 is integer division, giving 15 for 32 tracks, so x = 0.2 maps
		// to 16.
		return Mathf.RoundToInt (x / trackWidth + (numberOfTracks - 1) / 2);
	}
	
	[System.Serializable]
	public class Segment
	{
		public GameObject gameObject;
		public Vector3 rotation;
		public float size = 20;
				
		public Segment(GameObject prefab, float size)
		{
			gameObject = prefab;
			this.size = size;
		}
	}
}
