/*
 * Holds all data of the single player role. The static instance is built on class load by the
 * private constructor, which seeds a fresh role at realm index 3 from the per-realm tables.
 * ChangeInstance swaps in another Person, and references fetched earlier keep the old object. The
 * stat tables are indexed by fieldIndex and hold 41 entries (0 to 40), while the probability
 * tables hold 42, the last one for the 飞升 step.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色数据（唯一实例，存档时整体序列化）
/// 境界下标 fieldIndex：0-11 炼气一层至十二层，12-15 筑基，16-19 结丹，20-23 元婴，
/// 24-27 化神，28-31 炼虚，32-35 合体，36-39 大乘，40 渡劫（最高境界，无法再突破）
/// </summary>
public class Person
{

	/// <summary>
	/// Created eagerly, and the constructor is private, so GetInstance and ChangeInstance are the
	/// way in.
	/// </summary>
	private static Person instance = new Person();

	public string personName = "";	//名字
	public int currentAge;	//当前年龄
	public int maxAge;	//寿元上限
	public long currentTime;	//当前时间（刻）
	public long bornedTime;	//出生时间（刻）

	/// <summary>
	/// Ranges from 0 to 40 for the stat tables; levelUpProbability reads one index further.
	/// </summary>
	public int fieldIndex;	//当前境界
	public long fieldCurrent;	//当前灵气
	public long fieldMax;	//当前境界灵气上限
	public long cultivationSpeed;	//修炼速度（每时辰灵气）
	public int tipo;	//体魄
	public int shenhun;	//神魂
	public float shenhunPercent;	//神识占神魂的比例
	public int shenshi;	//神识
	public int shenshiLeft;	//剩余神识
	public int genJi;	//根骨
	public int roleRank;	//宗门身份，下标见roleRankArr
	public int gongxianPoints;	//宗门贡献点
	public int wuxueGanWu;	//武学感悟
	public int levelUpProbability;	//突破下一境界的概率

	public List<ItemInfo> storageList = new List<ItemInfo>();	//储物袋
	public List<WuJiInfo> wujiInfoList = new List<WuJiInfo>();	//已学武技
	public WuJiInfo gongfaUsing = null;	//主修功法
	public Item WuQiFirst = null;	//手持武器

	//境界名称，前两个字为大境界名；41为飞升，仅在渡劫突破失败时出现
	public string[] fieldTextArr = new string[]
	{
		"炼气一层", "炼气二层", "炼气三层", "炼气四层", "炼气五层", "炼气六层",
		"炼气七层", "炼气八层", "炼气九层", "炼气十层", "炼气十一层", "炼气十二层",
		"筑基初期", "筑基中期", "筑基后期", "筑基大圆满",
		"结丹初期", "结丹中期", "结丹后期", "结丹大圆满",
		"元婴初期", "元婴中期", "元婴后期", "元婴大圆满",
		"化神初期", "化神中期", "化神后期", "化神大圆满",
		"炼虚初期", "炼虚中期", "炼虚后期", "炼虚大圆满",
		"合体初期", "合体中期", "合体后期", "合体大圆满",
		"大乘初期", "大乘中期", "大乘后期", "大乘大圆满",
		"渡劫期",
		"飞升"
	};

	//各境界灵气上限（进阶时灵气乘1.4或1.1后仍不满，且不超过int范围）
	public long[] fieldMaxArr = new long[]
	{
		400, 900, 1600, 2500, 3600, 4900, 6400, 8100, 10000, 12100, 14400, 16900,
		30000, 40000, 52000, 66000,
		120000, 160000, 210000, 270000,
		500000, 680000, 900000, 1200000,
		2200000, 3000000, 4000000, 5300000,
		10000000, 13500000, 18000000, 24000000,
		45000000, 60000000, 80000000, 105000000,
		200000000, 270000000, 360000000, 480000000,
		1000000000
	};

	//各境界寿元
	public int[] ageMaxArr = new int[]
	{
		120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120,
		200, 210, 220, 240,
		500, 530, 560, 600,
		1000, 1100, 1200, 1300,
		2000, 2200, 2400, 2600,
		4000, 4400, 4800, 5200,
		8000, 8800, 9600, 10400,
		15000, 16500, 18000, 20000,
		30000
	};

	//各境界提供的修炼速度
	public int[] cultivationSpeedArr = new int[]
	{
		1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12,
		15, 18, 21, 24,
		40, 46, 53, 60,
		100, 115, 130, 150,
		250, 290, 330, 380,
		650, 750, 860, 1000,
		1700, 1950, 2250, 2600,
		4500, 5200, 6000, 7000,
		12000
	};

	//各境界体魄
	public int[] tipoMaxArr = new int[]
	{
		10, 12, 14, 16, 19, 22, 25, 29, 33, 38, 44, 50,
		150, 200, 260, 340,
		900, 1200, 1600, 2100,
		5000, 6500, 8500, 11000,
		30000, 40000, 52000, 68000,
		200000, 260000, 340000, 450000,
		1200000, 1600000, 2100000, 2800000,
		8000000, 11000000, 15000000, 20000000,
		60000000
	};

	//各境界神魂
	public int[] shenhunMaxArr = new int[]
	{
		100, 110, 120, 130, 145, 160, 175, 190, 210, 230, 250, 270,
		400, 450, 500, 560,
		800, 900, 1000, 1120,
		1600, 1800, 2000, 2250,
		3200, 3600, 4000, 4500,
		6400, 7200, 8000, 9000,
		12800, 14400, 16000, 18000,
		25600, 28800, 32000, 36000,
		51200
	};

	//突破到第i境界的概率（%），新的一世从initProbabilityArr复制
	public int[] probabilityArr = CreateInitProbabilityArr();
	/// <summary>
	/// Each field calls CreateInitProbabilityArr separately, so the three arrays are distinct
	/// objects and changing one leaves the others untouched.
	/// </summary>
	public int[] initProbabilityArr = CreateInitProbabilityArr();
	public int[] initProbabilityArrOld = CreateInitProbabilityArr();

	//服用第i境界的晋阶丹提升的概率（%），每多服用一颗减半
	public int[] probabilityCaiLiaoArr = new int[]
	{
		0, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10,
		30, 10, 10, 10,
		25, 8, 8, 8,
		20, 6, 6, 6,
		15, 5, 5, 5,
		12, 4, 4, 4,
		10, 3, 3, 3,
		8, 2, 2, 2,
		6,
		0
	};

	//第i境界的晋阶丹已服用次数
	public int[] probabilityEatenTimesArr = new int[42];

	//突破到大境界（第i境界）时可提升概率的丹药
	public string[] tupoNeedCaiLiaoArr = new string[]
	{
		"", "", "", "", "", "", "", "", "", "", "", "",
		"筑基丹", "", "", "",
		"凝金丹", "", "", "",
		"结婴丹", "", "", "",
		"化神丹", "", "", "",
		"炼虚丹", "", "", "",
		"合体丹", "", "", "",
		"大乘丹", "", "", "",
		""
	};

	//宗门身份：1外门弟子，2内门弟子（筑基），3核心弟子（结丹），4真传弟子（元婴）
	public string[] roleRankArr = new string[] { "杂役弟子", "外门弟子", "内门弟子", "核心弟子", "真传弟子" };

	private Person()
	{
		//第一世的初始状态：炼气四层，骨龄14岁
		currentAge = 14;
		// Index 3 is 炼气四层. The lines below read that slot from each table: maxAge 120, fieldMax
		// 2500, cultivationSpeed 4, tipo 16 and shenhun 130.
		fieldIndex = 3;
		maxAge = ageMaxArr[fieldIndex];
		fieldCurrent = 0;
		fieldMax = fieldMaxArr[fieldIndex];
		cultivationSpeed = cultivationSpeedArr[fieldIndex];
		tipo = tipoMaxArr[fieldIndex];
		shenhun = shenhunMaxArr[fieldIndex];
		shenhunPercent = 0.1f;
		// The cast truncates toward zero, so 130 × 0.1 gives 13, and shenshiLeft starts full.
		shenshi = (int)(shenhun * shenhunPercent);
		shenshiLeft = shenshi;
		genJi = 100;
		// 1 picks 外门弟子 in roleRankArr.
		roleRank = 1;
		currentTime = 129751437;
		bornedTime = 129254400;
		// Reads the chance for the next realm, which here is probabilityArr[4] = 95.
		levelUpProbability = probabilityArr[fieldIndex + 1];
	}

	public static Person GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// An instance method that replaces the static instance; the object it is called on plays no
	/// part.
	/// </summary>
	public void ChangeInstance(Person person)
	{
		instance = person;
	}

	//突破概率初值；41（渡劫之后）为负数，渡劫期无法再突破
	private static int[] CreateInitProbabilityArr()
	{
		// Builds a new array on each call, with 42 entries and index 41 set to -1.
		return new int[]
		{
			100, 100, 100, 95, 95, 90, 90, 85, 85, 80, 80, 75,
			40, 38, 36, 34,
			25, 24, 23, 22,
			15, 15, 14, 14,
			10, 10, 9, 9,
			7, 7, 6, 6,
			5, 5, 4, 4,
			3, 3, 3, 3,
			2,
			-1
		};
	}
}
