using System.Collections.Generic;
using UnityEngine;

public class Neighbours
{
	//True when the adjacent place is taken (a room or the border)
	public bool North, East, South, West;

	//Returns one of the free adjacent directions at random, None when every side is taken
	public Direction getRandomFreeAdjacentDirection(){
		List<Direction> free = new List<Direction> ();
		if (!North) {
			free.Add (Direction.North);
		}
		if (!East) {
			free.Add (Direction.East);
		}
		if (!South) {
			free.Add (Direction.South);
		}
		if (!West) {
			free.Add (Direction.West);
		}
		if (free.Count == 0) {
			return Direction.None;
		}
		return free [Random.Range (0, free.Count)];
	}
}
