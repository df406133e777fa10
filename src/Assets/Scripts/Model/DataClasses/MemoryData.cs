/*
 * Keeps the data that lasts across lives as one shared object. It holds one memory string per
 * life, rank as the index of the current one, achievement flags and breakthrough-failure counters.
 * BeginNextMemory appends an empty entry and moves rank onto it. For example, two entries with
 * rank 1 become three entries with rank 2.
 */
using System.Collections.Generic;

//跨越轮回保存的数据（game_PermanentData），每一世一段记忆
public class MemoryData
{
	private static MemoryData instance = new MemoryData(true);

	public List<string> memoryList = new List<string>();//每一世的记忆文本
	public int rank = 0;//当前是第几世，memoryList的下标
	public int highestField = 0;//历世达到的最高境界

	//成就
	public bool ifYuanRuoChuJian = false;//缘若初见
	public bool ifChuShengNiuDu = false;//初生牛犊
	public bool haveBeenWaiMenNo1 = false;//外门大比第一
	public bool haveBeenNeiMenNo1 = false;//内门大比第一
	public bool ifTianXuanZhiRen = false;//天选之人：突破化神之前从未失败
	public bool ifBuBuWeiYing = false;//步步为营：突破元婴之前从未失败
	public int thisContinueTuPoFailTimes = 0;//当期连续突破失败次数
	public int thisTuPoFailTimes = 0;//当期突破失败次数
	public int maxContinueTuPoFailTimes = 0;//最大连续突破失败次数

	//各境界经历过的事件
	public bool[] LianQiEventBool = new bool[8];
	public bool[] ZhuJiEventBool = new bool[4];
	public bool[] JieDanEventBool = new bool[5];
	public bool[] YuanYingEventBool = new bool[2];
	public bool[] HuaShenEventBool = new bool[4];

	private MemoryData()
	{

	}

	private MemoryData(bool b)
	{
		// Starting with one empty entry makes rank 0 a valid index for the first life.
		memoryList.Add("");//第一世
		rank = 0;
	}

	public static MemoryData GetInstance()
	{
		return instance;
	}

	public void ChangeInstance(MemoryData memoryData)
	{
		instance = memoryData;
	}

	//开始新的一世，之前的记忆保留
	public void BeginNextMemory()
	{
		memoryList.Add("");
		rank = memoryList.Count - 1;
	}
}
