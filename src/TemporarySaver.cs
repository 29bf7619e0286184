/*
 * Holds run state shared between scripts, such as the checkpoint flag and position, coins, attempt
 * count and recorded positions, reached through the static instance that Awake assigns.
 */
using UnityEngine;
using System.Collections.Generic;




public class TemporarySaver : MonoBehaviour
{
	public GameObject GoogleAnalyticsPrefab;

	public static TemporarySaver instance {
		get;
		private set;
	}

	void Awake ()
	{
		instance = this;
	}

	
	//For checkpoint
	public bool UseCheckpoint;
	public Vector3 CheckpointPosition;
	
	//For coins
	public int CurrentCoins;
	
	public int attempt;
	public int levelIndex;
	public Zones zone;
	public GameObject Skull;
	
	public List <Vector3> trace;
	public List <Vector3> skulls = new List <Vector3> ();
}
