/*
 * Node of the map tree: links to its parent and children, and keeps its position on the parent's
 * map and the GameObject of its own map.
 */
using System.Collections.Generic;
using UnityEngine;

public class Location
{
	public string name;
	public int rank;//5:世界、大陆 4:州 3:地界 2:地点 1:区域
	public Location fatherL;//上一级地点
	public List<Location> sonList = new List<Location>();//下一级地点
	public float x;//在上一级地图中的位置
	public float y;
	public GameObject itsObject;//该地点的地图

	public Location(string name, int rank, Location fatherL, float x, float y, GameObject itsObject)
	{
		this.name = name;
		this.rank = rank;
		this.fatherL = fatherL;
		this.x = x;
		this.y = y;
		this.itsObject = itsObject;
	}
}
