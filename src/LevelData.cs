/*
 * Level holds a tile grid size, starting numbers and colours; Tile pairs a scene object with its
 * number.
 */
using UnityEngine;

public class Level
{
	public int tileWidth;
	public int tileHeight;
	public int[] InitNumber;
	public bool isShowNumber;
	public Color bgColor;
	public Color tileColor;
}

public class Tile{
	public GameObject tileGameObject;
	public int number;
}
