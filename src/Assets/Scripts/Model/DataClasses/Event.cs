/*
 * Describes one game event: where and in which field range it can happen, how many times, its
 * chance, up to ten result texts and its prerequisite event/result pairs. AddResultArr and
 * AddPreReason return the same object, so they can be chained after construction. SetWhichResult
 * records the chosen result into MemoryData and saves the game. SetAsDone marks the event finished
 * and sets the matching MemoryData flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Event  {

	public string eventName;
	public bool hasDone = false;
	public int times = 0;//0代表不限制
	public int proba = 100;
	/// <summary>
	/// Indexed by result number, so the i passed to SetWhichResult must stay below 10.
	/// </summary>
	public bool[] resultBool = new bool[10];
	public string[] resultArr = new string[10];
	public string[] LocaNameArr = null;//事件发生地点名
	public int minField = 0;//最小的域
	public int maxField = 10;//最大的域
	/// <summary>
	/// Each entry is a pair of {event index, result index}.
	/// </summary>
	public List<int[]> preResonList = new List<int[]>();//前置条件

	public Event(string name, int times, int proba, string[] arr, int minField, int maxField)
	{
		eventName = name;
		this.times = times;
		this.proba = proba;
		LocaNameArr = arr;
		this.minField = minField;
		this.maxField = maxField;
	}

	public Event AddResultArr(params string[] arr)
	{
		// Copies into slots starting at 0, so passing more than ten strings throws.
		for(int i = 0; i < arr.Length; i++)
		{
			resultArr[i] = arr[i];
		}
		return this;
	}

	public Event AddPreReason(int eventIndex, int resultIndex)//设置前置条件
	{
		preResonList.Add(new int[2]{eventIndex,resultIndex});
		return this;
	}

	public void SetWhichResult(int j, int i)
	{
		resultBool[i] = true;
		List<string> list = MemoryData.GetInstance().memoryList;
		int rank = MemoryData.GetInstance().rank;
		// Appends the current time text, the result text and a line break to the memory entry at
		// the current rank.
		list[rank] += TimeController.instance.TranslateNumToTimeText(Person.GetInstance().currentTime) + "，" + resultArr[i] + "\n\r";

		if(j == 0)//如果是宗门相关
		{
			Debug.Log("此时i等于：" + i);
			// Result 2 sets ifChuShengNiuDu, and any other result of a sect event sets
			// ifYuanRuoChuJian.
			if(i == 2)
			{
				MemoryData.GetInstance().ifChuShengNiuDu = true;
			}
			else
			{
				MemoryData.GetInstance().ifYuanRuoChuJian = true;
			}
		}
		GameSaveManager.instance.SaveGame();//保存记忆
	}

	public void SetAsDone(int j)
	{
		hasDone = true;
		MemoryData memory = MemoryData.GetInstance();
		// Maps j to a flag. Values 0 to 3, 6 and 7 set the same LianQiEventBool index, 8 sets
		// ZhuJiEventBool[0], 9 and 12 set YuanYingEventBool[0] and [1], and 10 and 11 set
		// JieDanEventBool[0] and [1]. Any other j only sets hasDone.
		switch(j)
		{
			case 0:
				memory.LianQiEventBool[0] = true;
				break;
			case 1:
				memory.LianQiEventBool[1] = true;
				break;
			case 2:
				memory.LianQiEventBool[2] = true;
				break;
			case 3:
				memory.LianQiEventBool[3] = true;
				break;
			case 6:
				memory.LianQiEventBool[6] = true;
				break;
			case 7:
				memory.LianQiEventBool[7] = true;
				break;
			case 8:
				memory.ZhuJiEventBool[0] = true;
				break;
            case 9:
                memory.YuanYingEventBool[0] = true;
                break;
            case 10:
                memory.JieDanEventBool[0] = true;
                break;
            case 11:
                memory.JieDanEventBool[1] = true;
                break;
            case 12:
                memory.YuanYingEventBool[1] = true;
                break;
		}
	}
	
}
