/*
 * Defines the row shape for NPC groups. The two ID lists are read from space-separated cells, and
 * the loader fills appearScene and appearWhenTasking from their string columns.
 */
using UnityEngine;
using System.Collections.Generic; 

public class NonTaskNonPermanentNpcOriData
{
	public int ID;
	public string appear_scene;
	public GameScenes appearScene;
	public string appear_when_tasking;
	public bool appearWhenTasking;
	public int min_num;
	public int max_num;
	public List<int> npc_must_IDs = new List<int>();
	public List<int> npc_optional_IDs = new List<int>();

	public NonTaskNonPermanentNpcOriData ()
    {
	}
}
