/*
 * Holds the story-event state as a single shared object: the event table, the dialogue rewards,
 * the sect rewards for each new rank with their claimed flags, the secret-realm entry years and
 * the messages for sale. The static instance is built with the private bool constructor, which
 * reads item lists from WorldController.instance. That controller and its lists must therefore be
 * filled before any static member of this class is first used. ChangeInstance replaces the object
 * that GetInstance returns for all later callers. References taken earlier still point to the old
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventData
{
	/// <summary>
	/// The bool argument only selects the constructor that fills the tables. The parameterless one
	/// leaves every list empty.
	/// </summary>
	private static EventData instance = new EventData(true);

	//事件列表，下标与story.txt中的事件顺序一一对应
	//0:宗门事件 0-3,6,7:炼气 8:筑基 10-11:结丹 9,12:元婴 4,5:集命弟子事件 13,14:秘境事件
	public List<Event> eventList = new List<Event>();

	//对话中的奖励，story.txt中Reward后四位数字为下标，大于等于1000时领取奖励后关闭事件
	public List<List<ItemInfo>> conRewardList = new List<List<ItemInfo>>();

	//晋阶筑基、结丹、元婴后的宗门奖励是否已领取
	public bool[] LevelUpEvent = new bool[3];
	//晋阶筑基、结丹、元婴后的宗门奖励
	public List<List<ItemInfo>> LevelUpRewards = new List<List<ItemInfo>>();

	//每个秘境最近一次进入的年份
	public int[] MiJingTimes = new int[2];

	//天机阁可购买的消息
	public List<Message> BuyMessageList = new List<Message>();

	/// <summary>
	/// Leaves every list empty, LevelUpEvent all false and MiJingTimes all zero.
	/// </summary>
	private EventData()
	{

	}

	private EventData(bool b)
	{
		// If WorldController.instance is null here, the first world.DanYaoList access throws
		// NullReferenceException and the static instance is never built.
		WorldController world = WorldController.instance;

		//事件（名字，次数 0代表不限制，概率，地点，最小境界，最大境界）
		//0 宗门事件，结果2为初生牛犊，其余为缘若初见
		eventList.Add(new Event("宗门初见", 1, 100, new string[] { "玄天宗" }, 3, 11)
			.AddResultArr("于玄天宗初遇秦梦瑶师姐，得其指点，一见如故。",
			"于玄天宗偶遇秦梦瑶师姐，匆匆一瞥，缘起于此。",
			"初生牛犊不怕虎，向秦梦瑶师姐发起挑战，虽败犹荣。"));
		//1 炼气
		eventList.Add(new Event("定安城寻亲", 1, 100, new string[] { "定安城" }, 3, 11)
			.AddResultArr("于定安城与远房表弟重逢，出手相助，得其赠礼。",
			"于定安城拒绝了远房表弟的求助。"));
		//2 炼气
		eventList.Add(new Event("山脉救人", 1, 100, new string[] { "玄阴山脉最外围" }, 3, 11)
			.AddResultArr("于玄阴山脉最外围自黑风鬼狼口下救下秦氏少年，得其谢礼。",
			"于玄阴山脉最外围对遇险的秦氏少年见死不救。"));
		//3 炼气，需救下秦氏少年
		eventList.Add(new Event("薛家父女", 1, 100, new string[] { "玄阴山脉次中心区域" }, 3, 11)
			.AddResultArr("于玄阴山脉次中心区域结识老薛与薛嫣儿父女，得赠丹药。",
			"于玄阴山脉次中心区域与薛家父女不欢而散。")
			.AddPreReason(2, 0));
		//4 集命弟子事件
		eventList.Add(new Event("集命：采集灵草", 1, 100, null, 3, 40)
			.AddResultArr("领取集命任务，为胡管事采得灵草，得其酬谢。",
			"领取集命任务，却空手而归。"));
		//5 集命弟子事件
		eventList.Add(new Event("集命：剿灭狼群", 1, 100, null, 3, 40)
			.AddResultArr("领取集命任务，剿灭玄阴山脉的黑风鬼狼群。",
			"领取集命任务，不敌狼群，铩羽而归。"));
		//6 炼气，到达即触发
		eventList.Add(new Event("误入狼穴", 1, 100, new string[] { "玄阴山脉次外围" }, 3, 11)
			.AddResultArr("误入狼穴，见机不妙，抽身而退。",
			"误入狼穴，屏息藏匿，趁群狼外出拾得妖兽材料。",
			"误入狼穴，力战不敌，葬身狼腹。"));
		//7 炼气，需结识薛家父女
		eventList.Add(new Event("鹏越天之约", 1, 60, new string[] { "玄阴山脉中心区域" }, 6, 11)
			.AddResultArr("于玄阴山脉中心区域与鹏越天切磋，不打不相识，结为好友，得赠法器。",
			"于玄阴山脉中心区域与鹏越天言语不合，就此结怨。")
			.AddPreReason(3, 0));
		//8 筑基
		eventList.Add(new Event("前人洞府", 1, 100, new string[] { "玄阴山脉核心区域" }, 12, 15)
			.AddResultArr("于玄阴山脉核心区域发现筑基前辈洞府，得其传承功法。",
			"于玄阴山脉核心区域发现前人洞府，禁制太强，无功而返。"));
		//9 元婴，需结识薛家父女
		eventList.Add(new Event("奼女宗故人", 1, 50, new string[] { "奼女宗" }, 20, 23)
			.AddResultArr("于奼女宗与薛嫣儿重逢，故人相见，得赠丹药。",
			"于奼女宗外徘徊良久，终未入内。")
			.AddPreReason(3, 0));
		//10 结丹
		eventList.Add(new Event("葬龙山脉寻宝", 1, 80, new string[] { "葬龙山脉次外围" }, 16, 19)
			.AddResultArr("于葬龙山脉次外围斩杀赤鳞火蛇，得其材料。",
			"于葬龙山脉次外围遇赤鳞火蛇，避而不战。"));
		//11 结丹，需与鹏越天结为好友
		eventList.Add(new Event("神凰岛之会", 1, 80, new string[] { "神凰岛" }, 16, 19)
			.AddResultArr("应鹏越天之邀赴神凰岛论道，得妖兽内丹。",
			"赴神凰岛论道，与鹏越天反目。")
			.AddPreReason(7, 0));
		//12 元婴，需在葬龙山脉斩杀赤鳞火蛇
		eventList.Add(new Event("葬龙之秘", 1, 100, new string[] { "葬龙山脉核心区域" }, 20, 40)
			.AddResultArr("于葬龙山脉核心区域揭开葬龙之秘，得上古妖兽内丹。",
			"于葬龙山脉核心区域遭遇上古禁制，重伤而退。")
			.AddPreReason(10, 0));
		//13 秘境：血色禁地（MiJingTimes[0]），炼气可入
		eventList.Add(new Event("进入血色禁地历练", 0, 100, null, 3, 11));
		//14 秘境：上古遗府（MiJingTimes[1]），筑基、结丹可入
		eventList.Add(new Event("进入上古遗府探秘", 0, 100, null, 12, 19));

		//对话奖励，下标0-14为同号事件结束时的奖励，15为事件中途的奖励
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[0], 3) });
		// Rewards are found by position alone. Inserting or removing an entry shifts every later
		// index away from its event number. Here index 1, event 定安城寻亲, gives two DanYaoList[1] and
		// three CaiLiaoList[0].
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[1], 2), new ItemInfo(world.CaiLiaoList[0], 3) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[0], 2), new ItemInfo(world.WuJiList[0], 1) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[2], 3) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[1], 3) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.CaiLiaoList[0], 5), new ItemInfo(world.DanYaoList[0], 3) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.CaiLiaoList[1], 2) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.WuQiList[0], 1) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.GongFaList[0], 1) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[5], 2) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.CaiLiaoList[2], 3) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.CaiLiaoList[3], 2), new ItemInfo(world.DanYaoList[4], 2) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.CaiLiaoList[4], 2), new ItemInfo(world.DanYaoList[5], 1) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[2], 2), new ItemInfo(world.CaiLiaoList[1], 3) });
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[4], 2), new ItemInfo(world.CaiLiaoList[3], 2) });
		// Index 15 is the only entry not tied to an event number; it is the reward given partway
		// through an event.
		conRewardList.Add(new List<ItemInfo> { new ItemInfo(world.QiTaList[0], 1) });

		//晋阶奖励 0:筑基 1:结丹 2:元婴
		LevelUpRewards.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[1], 5), new ItemInfo(world.CaiLiaoList[1], 3) });
		// LevelUpRewards[i] goes with LevelUpEvent[i]: index 1 is 结丹 and index 2 is 元婴.
		LevelUpRewards.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[3], 5), new ItemInfo(world.CaiLiaoList[2], 3) });
		LevelUpRewards.Add(new List<ItemInfo> { new ItemInfo(world.DanYaoList[5], 3), new ItemInfo(world.CaiLiaoList[3], 3) });

		//天机阁消息（标题，内容，价格，灵石种类 2:中品 3:下品）
		BuyMessageList.Add(new Message("定安城来了个落魄少年", "自称是某位玄天宗弟子的远房表弟，正在定安城四处打听亲人的下落。", 30, 3));
		BuyMessageList.Add(new Message("玄阴山脉最外围近来常有狼嚎", "黑风鬼狼成群出没，听闻有秦家少年在山脉最外围遇险，心善者或有机缘。", 50, 3));
		BuyMessageList.Add(new Message("玄阴山脉次外围有一处狼穴", "狼穴凶险，切莫恋战，屏息藏匿方可全身而退，兴许还能有所收获。", 80, 3));
		BuyMessageList.Add(new Message("薛家父女的去向", "一对姓薛的父女常在玄阴山脉次中心区域采药，只与救过秦家少年的人来往。", 100, 3));
		// Kind 2 is 中品. A price of 2 equals 2000 下品 at 1000 下品 per 中品, as CityTests checks. List
		// order is display order, so this is Line4.
		BuyMessageList.Add(new Message("秘境开启的传闻", "血色禁地数年一开，只容炼气弟子进入；上古遗府则只容筑基、结丹修士进入。", 2, 2));
		BuyMessageList.Add(new Message("玄阴山脉核心区域的洞府", "筑基修士方能在玄阴山脉核心区域寻到那处前人洞府。", 5, 2));
	}

	/// <summary>
	/// Returns the shared object without creating one; it is never null unless ChangeInstance was
	/// given null.
	/// </summary>
	public static EventData GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// An instance method, but it writes the static field, so calling it on any EventData object
	/// changes the shared one.
	/// </summary>
	public void ChangeInstance(EventData eventData)
	{
		instance = eventData;
	}
}
