/*
 * Builds and holds one shared roster of enemies, grouped into arrays by kind, which other code
 * reads through GetInstance. The static field initializer builds the roster the first time the
 * class is used. It fills fixed entries with hand-set stats and with rewards taken from
 * WorldController's item lists. It fills the two elite arrays and the inner-disciple array in
 * loops, using stats from Unity's Random and generated names. ChooseNFromList draws distinct
 * entries from any of these arrays, and ChangeInstance swaps the shared roster for another object.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyData
{

	/// <summary>
	/// Pool for a name's first character; CreateRandomName draws only from its first 300
	/// characters.
	/// </summary>
	private static string XS = "赵钱孙李周吴郑王冯陈褚卫蒋沈韩杨朱秦尤许何吕施张孔曹严华金魏陶姜戚谢邹喻柏水窦章云苏潘葛奚范彭郎鲁韦昌马苗凤花方俞任袁柳酆鲍史唐费廉岑薛雷贺倪汤滕殷罗毕郝邬安常乐于时傅皮卞齐康伍余元卜顾孟平黄和穆萧尹姚邵湛汪祁毛禹狄米贝明臧计伏成戴谈宋茅庞熊纪舒屈项祝董梁杜阮蓝闵席季麻强贾路娄危江童颜郭梅盛林刁钟徐邱骆高夏蔡田樊胡凌霍虞万支柯昝管卢莫经房裘缪干解应宗丁宣贲邓郁单杭洪包诸左石崔吉钮龚程嵇邢滑裴陆荣翁荀羊於惠甄曲家封芮羿储靳汲邴糜松井段富巫乌焦巴弓牧隗山谷车侯宓蓬全郗班仰秋仲伊宫宁仇栾暴甘钭厉戎祖武符刘景詹束龙叶幸司韶郜黎蓟薄印宿白怀蒲邰从鄂索咸籍赖卓蔺屠蒙池乔阴鬱胥能苍双闻莘党翟谭贡劳逄姬申扶堵冉宰郦雍卻璩桑桂濮牛寿通边扈燕冀郏浦尚农温别庄晏柴瞿阎充慕连茹习宦艾鱼容向古易慎戈廖庾终暨居衡步都耿满弘匡国文寇广禄阙东欧殳沃利蔚越夔隆师巩厍聂晁勾敖融冷訾辛阚那简饶空曾毋沙乜养鞠须丰巢关蒯相查后荆红游竺权逯盖益桓公";
	/// <summary>
	/// Pool for the one or two characters that follow the first; any character in it can be drawn.
	/// </summary>
	private static string QZW = "天地玄黄宇宙洪荒日月盈昃辰宿列张寒来暑往秋收冬藏闰余成岁律吕调阳云腾致雨露结为霜金生丽水玉出昆冈剑号巨阙珠称夜光果珍李柰菜重芥姜海咸河淡鳞潜羽翔龙师火帝鸟官人皇始制文字乃服衣裳推位让国有虞陶唐吊民伐罪周发殷汤坐朝问道垂拱平章爱育黎首臣伏戎羌遐迩一体率宾归王鸣凤在竹白驹食场化被草木赖及万方盖此身发四大五常恭惟鞠养岂敢毁伤女慕贞洁男效才良知过必改得能莫忘罔谈彼短靡恃己长信使可覆器欲难量墨悲丝染诗赞羔羊景行维贤克念作圣德建名立形端表正空谷传声虚堂习听祸因恶积福缘善庆尺璧非宝寸阴是竞资父事君曰严与敬孝当竭力忠则尽命临深履薄夙兴温凊似兰斯馨如松之盛川流不息渊澄取映容止若思言辞安定笃初诚美慎终宜令荣业所基籍甚无竟学优登仕摄职从政存以甘棠去而益咏乐殊贵贱礼别尊卑上和下睦夫唱妇随外受傅训入奉母仪诸姑伯叔犹子比儿孔怀兄弟同气连枝交友投分切磨箴规仁慈隐恻造次弗离节义廉退颠沛匪亏性静情逸心动神疲守真志满逐物意移坚持雅操好爵自縻都邑华夏东西二京背邙面洛浮渭据泾宫殿盘郁楼观飞惊图写禽兽画彩仙灵丙舍旁启甲帐对楹肆筵设席鼓瑟吹笙升阶纳陛弁转疑星右通广内左达承明既集坟典亦聚群英杜稿钟隶漆书壁经府罗将相路侠槐卿户封八县家给千兵高冠陪辇驱毂振缨世禄侈富车驾肥轻策功茂实勒碑刻铭盘溪伊尹佐时阿衡奄宅曲阜微旦孰营桓公匡合济弱扶倾绮回汉惠说感武丁俊义密勿多士实宁晋楚更霸赵魏困横假途灭虢践土会盟何遵约法韩弊烦刑起翦颇牧用军最精宣威沙漠驰誉丹青九州禹迹百郡秦并岳宗泰岱禅主云亭雁门紫塞鸡田赤诚昆池碣石钜野洞庭旷远绵邈岩岫杳冥治本于农务兹稼穑俶载南亩我艺黍稷税熟贡新劝赏黜陟孟轲敦素史鱼秉直庶几中庸劳谦谨敕聆音察理鉴貌辨色贻厥嘉猷勉其祗植省躬讥诫宠增抗极殆辱近耻林皋幸即两疏见机解组谁逼索居闲处沉默寂寥求古寻论散虑逍遥欣奏累遣戚谢欢招渠荷的历园莽抽条枇杷晚翠梧桐蚤凋陈根委翳落叶飘摇游鹍独运凌摩绛霄耽读玩市寓目囊箱易輶攸畏属耳垣墙具膳餐饭适口充肠饱饫烹宰饥厌糟糠亲戚故旧老少异粮妾御绩纺侍巾帷房纨扇圆洁银烛炜煌昼眠夕寐蓝笋象床弦歌酒宴接杯举殇矫手顿足悦豫且康嫡后嗣续祭祀烝尝稽颡再拜悚惧恐惶笺牒简要顾答审详骸垢想浴执热愿凉驴骡犊特骇跃超骧诛斩贼盗捕获叛亡布射僚丸嵇琴阮箫恬笔伦纸钧巧任钓释纷利俗并皆佳妙毛施淑姿工颦妍笑年矢每催曦晖朗曜璇玑悬斡晦魄环照指薪修祜永绥吉劭矩步引领俯仰廊庙束带矜庄徘徊瞻眺孤陋寡闻愚蒙等诮谓语助者焉哉乎也";

	/// <summary>
	/// Static initializers run in textual order, so XS and QZW are already set when this
	/// constructor calls CreateRandomName. The constructor also reads WorldController.instance, so
	/// that must exist, with its item lists filled, before EnemyData is first touched.
	/// </summary>
	private static EnemyData instance = new EnemyData(true);
	public bool gameOver=false;

	/// <summary>
	/// All roster arrays have a fixed size, and any slot the constructor does not fill stays null,
	/// so callers indexing or drawing from them can get null.
	/// </summary>
	public Enemy[] KuiLeiArr = new Enemy[4];

	/// <summary>
	/// Only slots 0, 1, 20, 21, 40, 41, 60 to 62, 80 and 81 are filled; the other slots of the 200
	/// stay null. Each block of 20 slots is a tier whose material reward comes from
	/// CaiLiaoList[slot / 20]; for example, slot 61 gives 61 / 20 = 3.
	/// </summary>
	public Enemy[] YaoShouArr = new Enemy[200];

	/// <summary>
	/// Filled by hand in the constructor with fixed names and stats.
	/// </summary>
	public Enemy[] WaiMenDiZiArr = new Enemy[33];

	/// <summary>
	/// Filled in a loop, where slots 0 to 19 get lower stat ranges than slots 20 to 39.
	/// </summary>
	public Enemy[] WaiMenDiZiJingYingArr = new Enemy[40];

	/// <summary>
	/// Filled in a loop, where slots 0 to 49 and slots 50 to 99 use different stat ranges and a
	/// final argument of 6 or 7.
	/// </summary>
	public Enemy[] NeiMenDiZiArr = new Enemy[100];

	public Enemy[] NeiMenDiZiJingYingArr = new Enemy[40];

	/// <summary>
	/// Only slots 0 to 6 are filled; slots 7 to 9 stay null.
	/// </summary>
	public Enemy[] RoleArr = new Enemy[10];

	/// <summary>
	/// Leaves every array with its default null slots and reads nothing from WorldController.
	/// </summary>
	private EnemyData()
	{
		
	}

	/// <summary>
	/// The bool only selects this overload and its value is never read. Building the roster indexes
	/// DanYaoList up to 5 and CaiLiaoList up to 4, so they need at least 6 and 5 entries, or
	/// construction throws.
	/// </summary>
	private EnemyData(bool b)
	{
		WorldController world = WorldController.instance;
		//男模型
		string mianJuNan01 = "enemyMale/面具男01";
		string nanXiu01 = "enemyMale/男修01";
		string nanXiu02 = "enemyMale/男修02";
		string nanXiu03 = "enemyMale/男修03";
		string nanXiu04 = "enemyMale/男修04";
		string nanXiu05 = "enemyMale/男修05";
		string nanXiu06 = "enemyMale/男修06";
		string nanXiu07 = "enemyMale/男修07";
		string nanXiu08 = "enemyMale/男修08";
		string nanXiu09 = "enemyMale/男修09";
		string nanXiu10 = "enemyMale/男修10";
		string nvXiu01 = "enemyFemale/女修01";
		string nvXiu02 = "enemyFemale/女修02";
		string nvXiu03 = "enemyFemale/女修03";
		string nvZhu = "enemyFemale/女主";
		string xueYanEr = "enemyFemale/薛嫣儿";

		// Holds thirteen sprite paths, but the loops below index it with i % 10, so they cycle
		// through the first ten; for example, slot 23 uses 23 % 10 = 3, which is nanXiu04.
		string[] diZiSprites = new string[]{nanXiu01 ,nanXiu02 ,nanXiu03 ,nanXiu04 ,nanXiu05 ,nanXiu06 ,nanXiu07 ,nanXiu08 ,nanXiu09 ,nanXiu10 ,nvXiu01 ,nvXiu02 ,nvXiu03};

		// Each puppet rewards DanYaoList[0], with the count rising 2, 4, 6, 8 from the first
		// puppet to the fourth.
		KuiLeiArr[0] = new Enemy("Sect/KuiLei/傀儡01", "傀儡一号", 80 , 20 , 300,"降龙十八掌" ,"九阳神功", 40, 12, 350, 80,1,1, true);
        KuiLeiArr[0].rewardList.Add(new ItemInfo(world.DanYaoList[0],2));
        KuiLeiArr[1] = new Enemy("Sect/KuiLei/傀儡02", "傀儡二号", 240, 300, 300, "降龙十八掌", "九阳神功", 60, 44, 550, 120, 1, 1, true);
        KuiLeiArr[1].rewardList.Add(new ItemInfo(world.DanYaoList[0], 4));
        KuiLeiArr[2] = new Enemy("Sect/KuiLei/傀儡03", "傀儡三号", 560, 1500, 300, "降龙十八掌", "九阳神功", 90, 125, 1200, 200, 1, 1, true);
        KuiLeiArr[2].rewardList.Add(new ItemInfo(world.DanYaoList[0], 6));
        KuiLeiArr[3] = new Enemy("Sect/KuiLei/傀儡03", "傀儡四号", 1500, 4500, 300, "降龙十八掌", "九阳神功", 90, 310, 1200, 200, 1, 1, true);
        KuiLeiArr[3].rewardList.Add(new ItemInfo(world.DanYaoList[0],8));

		// The named roles share identical stats and differ only in sprite path and name.
		RoleArr[0] = new Enemy(nvZhu, "秦梦瑶", 28000 , 1500 , 300,"降龙十八掌" ,"九阳神功", 90, 372, 1200, 200,1,20, true);
        RoleArr[1] = new Enemy(nanXiu03, "胡管事", 28000, 1500, 300, "降龙十八掌", "九阳神功", 90, 372, 1200, 200, 1, 20, true);
        RoleArr[2] = new Enemy(nanXiu10, "远房表弟", 28000, 1500, 300, "降龙十八掌", "九阳神功", 90, 372, 1200, 200, 1, 20, true);
        RoleArr[3] = new Enemy(nanXiu07, "秦氏少年", 28000, 1500, 300, "降龙十八掌", "九阳神功", 90, 372, 1200, 200, 1, 20, true);
        RoleArr[4] = new Enemy(mianJuNan01, "老薛", 28000, 1500, 300, "降龙十八掌", "九阳神功", 90, 372, 1200, 200, 1, 20, true);
        RoleArr[5] = new Enemy(xueYanEr, "薛嫣儿", 28000, 1500, 300, "降龙十八掌", "九阳神功", 90, 372, 1200, 200, 1, 20, true);
        RoleArr[6] = new Enemy(nanXiu09, "鹏越天", 28000, 1500, 300, "降龙十八掌", "九阳神功", 90, 372, 1200, 200, 1, 20, true);

        // Beasts pass a null sprite path and false as the last argument, while disciples and roles
        // pass a path and true.
        YaoShouArr[0] = new Enemy(null, "黑风鬼狼", 130, 200, 300, "降龙十八掌", "九阳神功", 40, 56, 350, 80, -1, 10, false);
        
        YaoShouArr[0].rewardList.Add(new ItemInfo(world.CaiLiaoList[0], 7));

        YaoShouArr[1] = new Enemy(null, "四翼犀鸟", 150, 250, 300, "降龙十八掌", "九阳神功", 40, 62, 350, 80, -1, 11, false);
        YaoShouArr[1].rewardList.Add(new ItemInfo(world.CaiLiaoList[0], 6));
        YaoShouArr[20] = new Enemy(null, "闪电雕", 1200, 350, 500, "降龙十八掌", "九阳神功", 40, 245, 350, 80, -1, 110, false);
        YaoShouArr[20].rewardList.Add(new ItemInfo(world.CaiLiaoList[1], 4));
        YaoShouArr[21] = new Enemy(null, "双头蟒", 1400, 380, 500, "降龙十八掌", "九阳神功", 40, 290, 350, 80, -1, 120, false);
        YaoShouArr[21].rewardList.Add(new ItemInfo(world.CaiLiaoList[1], 5));
        YaoShouArr[40] = new Enemy(null, "赤鳞火蛇", 4200, 3500, 800, "降龙十八掌", "九阳神功", 40, 700, 350, 80, -1, 1400, false);
        YaoShouArr[40].rewardList.Add(new ItemInfo(world.CaiLiaoList[2], 4));
        YaoShouArr[41] = new Enemy(null, "银月鲛", 4800, 4100, 800, "降龙十八掌", "九阳神功", 40, 850, 350, 80, -1, 1520, false);
        YaoShouArr[41].rewardList.Add(new ItemInfo(world.CaiLiaoList[2], 3));
        // The tier at slots 60 to 62 also rewards one DanYaoList[5] on top of its materials.
        YaoShouArr[60] = new Enemy(null, "幻影凶虎", 45000, 16000, 1200, "降龙十八掌", "九阳神功", 40, 7600, 350, 80, -1, 12000, false);
        YaoShouArr[60].rewardList.Add(new ItemInfo(world.CaiLiaoList[3], 3));
        YaoShouArr[60].rewardList.Add(new ItemInfo(world.DanYaoList[5], 1));
        YaoShouArr[61] = new Enemy(null, "魔云豹", 108000, 17000, 1200, "降龙十八掌", "九阳神功", 40, 27000, 500, 80, -1, 14000, false);
        YaoShouArr[61].rewardList.Add(new ItemInfo(world.CaiLiaoList[3], 2));
        YaoShouArr[61].rewardList.Add(new ItemInfo(world.DanYaoList[5], 1));
        YaoShouArr[62] = new Enemy(null, "黑背隐狐", 15000, 3000, 1200, "降龙十八掌", "九阳神功", 40, 1500, 500, 80, -1, 5000, false);
        YaoShouArr[62].rewardList.Add(new ItemInfo(world.CaiLiaoList[3], 2));
        YaoShouArr[62].rewardList.Add(new ItemInfo(world.DanYaoList[5], 1));
        YaoShouArr[80] = new Enemy(null, "三瞳魔猿", 560000, 220000, 2000, "降龙十八掌", "九阳神功", 40, 120000, 350, 80, -1, 150000, false);
        YaoShouArr[80].rewardList.Add(new ItemInfo(world.CaiLiaoList[4], 2));
        YaoShouArr[81] = new Enemy(null, "铁翼亚龙", 1180000, 350000, 2000, "降龙十八掌", "九阳神功", 40, 227000, 350, 80, -1, 195000, false);
        YaoShouArr[81].rewardList.Add(new ItemInfo(world.CaiLiaoList[4], 2));

        // These hand-set outer disciples share most arguments. The third argument is 300 or 120,
        // and the ninth varies from 25 to 220 across slots.
        WaiMenDiZiArr[0] = new Enemy(nanXiu01, "萧焱", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 25, 350, 80, -1, 1, true);
        WaiMenDiZiArr[1] = new Enemy(nanXiu01, "林栋", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 25, 350, 80, -1,1, true);
        WaiMenDiZiArr[2] = new Enemy(nanXiu03, "韩栗", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 25, 350, 80, -1,1, true);
        WaiMenDiZiArr[3] = new Enemy(nanXiu04, "龙敖添", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 25, 350, 80, -1,1, true);
        WaiMenDiZiArr[4] = new Enemy(nanXiu06, "李羌", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 25, 350, 80, -1,1, true);
        WaiMenDiZiArr[5] = new Enemy(nanXiu07, "左墨", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 25, 350, 80, -1,1, true);
        WaiMenDiZiArr[6] = new Enemy(nvXiu01, "李瑛琼", 300, 20, 300, "降龙十八掌", "九阳神功", 25, 25, 350, 80, -1,1, true);
        WaiMenDiZiArr[7] = new Enemy(nanXiu09, "韩栢", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 25, 350, 80, -1,1, true);
        WaiMenDiZiArr[8] = new Enemy(nanXiu10, "叶琛", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 32, 350, 80, -1,1, true);

        WaiMenDiZiArr[9] = new Enemy(nanXiu01, "林鸣", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 32, 350, 80, -1, 1, true);
        WaiMenDiZiArr[10] = new Enemy(nanXiu03, "顾沈维", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 32, 350, 80, -1, 1, true);
        WaiMenDiZiArr[11] = new Enemy(nanXiu05, "雷湘", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 32, 350, 80, -1, 1, true);
        WaiMenDiZiArr[12] = new Enemy(nanXiu06, "林萬嵘", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 32, 350, 80, -1, 1, true);
        WaiMenDiZiArr[13] = new Enemy(nanXiu07, "林仲渊", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 32, 350, 80, -1, 1, true);
        WaiMenDiZiArr[14] = new Enemy(nanXiu08, "方仰岳", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 80, 350, 80, -1, 1, true);
        WaiMenDiZiArr[15] = new Enemy(nanXiu09, "古弘新", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 80, 350, 80, -1, 1, true);
        WaiMenDiZiArr[16] = new Enemy(nanXiu10, "陈文斌", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 80, 350, 80, -1, 1, true);

        WaiMenDiZiArr[17] = new Enemy(nanXiu02, "赵和安", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 80, 350, 80, -1, 1, true);
        WaiMenDiZiArr[18] = new Enemy(nvXiu01, "张祺然", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 80, 350, 80, -1, 1, true);

        WaiMenDiZiArr[18] = new Enemy(nanXiu01, "孙泰宁", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 140, 350, 80, -1, 1, true);
        WaiMenDiZiArr[19] = new Enemy(nanXiu02, "柳涵煦", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 140, 350, 80, -1, 1, true);
        WaiMenDiZiArr[20] = new Enemy(nanXiu03, "姜智瀚", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 140, 350, 80, -1, 1, true);
        WaiMenDiZiArr[21] = new Enemy(nanXiu05, "宋姜", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 140, 350, 80, -1, 1, true);
        WaiMenDiZiArr[22] = new Enemy(nanXiu06, "孙苟", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 140, 350, 80, -1, 1, true);
        WaiMenDiZiArr[23] = new Enemy(nanXiu07, "李赣", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 120, 350, 80, -1, 1, true);
        WaiMenDiZiArr[24] = new Enemy(nanXiu08, "张顺飞", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 120, 350, 80, -1, 1, true);
        WaiMenDiZiArr[25] = new Enemy(nanXiu09, "阿布多", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 120, 350, 80, -1, 1, true);
        WaiMenDiZiArr[26] = new Enemy(nanXiu10, "于超", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 120, 350, 80, -1, 1, true);
        WaiMenDiZiArr[27] = new Enemy(nanXiu04, "周君植", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 220, 350, 80, -1, 1, true);
        WaiMenDiZiArr[28] = new Enemy(nanXiu01, "杨彭泽", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 120, 350, 80, -1, 1, true);
        WaiMenDiZiArr[29] = new Enemy(nanXiu02, "朱景铄", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 96, 350, 80, -1, 1, true);
        WaiMenDiZiArr[30] = new Enemy(nanXiu03, "许伯陵", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 96, 350, 80, -1, 1, true);
        WaiMenDiZiArr[31] = new Enemy(nanXiu04, "刘辰宇", 300, 20, 300, "降龙十八掌", "九阳神功", 40, 96, 350, 80, -1, 1, true);
        WaiMenDiZiArr[32] = new Enemy(nanXiu05, "曹茂彦", 120, 20, 300, "降龙十八掌", "九阳神功", 40, 96, 350, 80, -1, 1, true);
		// Every entry gets a generated name, empty strings for the two text arguments and
		// Random.Range stats. Unity's integer Random.Range excludes the upper bound, so
		// Random.Range(500,601) yields 500 to 600.
		for(int i = 0; i < WaiMenDiZiJingYingArr.Length; i++)
		{
			if(i < 20)
			{
				WaiMenDiZiJingYingArr[i] = new Enemy(diZiSprites[i%10], CreateRandomName(), Random.Range(500,601), Random.Range(100,121), Random.Range(100,121), "", "", Random.Range(100,121), Random.Range(140,181), Random.Range(600,900),Random.Range(200,260), -1, 1, true);
			}
			else if(i < 40)
			{
				// This branch covers slots 20 to 39, and it is always reached for them because the
				// array length is 40.
				WaiMenDiZiJingYingArr[i] = new Enemy(diZiSprites[i%10], CreateRandomName(), Random.Range(1000,1600), Random.Range(150,170), Random.Range(100,121), "", "", Random.Range(100,121), Random.Range(180,260), Random.Range(600,900),Random.Range(200,260), -1, 1, true);
			}
		}
		for(int i = 0; i < NeiMenDiZiArr.Length; i++)
		{
			if(i < 50)
			{
				// Lower half, with 6 as the last argument; for example, the first stat lands in
				// 3000 to 5999.
				NeiMenDiZiArr[i] = new Enemy(diZiSprites[i%10], CreateRandomName(), Random.Range(3000,6000), Random.Range(2000,2100), Random.Range(140,205), "", "", Random.Range(100,121), Random.Range(300,600), Random.Range(600,900),Random.Range(200,260), -1, 6, true);
			}
			else if(i < 100)
			{
				NeiMenDiZiArr[i] = new Enemy(diZiSprites[i%10], CreateRandomName(), Random.Range(6000,9500), Random.Range(2100,2200), Random.Range(160,210), "", "", Random.Range(100,121),Random.Range(500,1000), Random.Range(600,900),Random.Range(200,260), -1, 7, true);
			}
		}
		for(int i = 0; i < NeiMenDiZiJingYingArr.Length; i++)
		{
			if(i < 20)
			{
				// Both halves use 8 as the last argument, and only the stat ranges rise for slots
				// 20 to 39.
				NeiMenDiZiJingYingArr[i] = new Enemy(diZiSprites[i%10], CreateRandomName(), Random.Range(8000,12000), Random.Range(2000,2400), Random.Range(200,240), "", "", Random.Range(100,121), Random.Range(800,1200), Random.Range(600,900),Random.Range(200,260), -1, 8, true);
			}
			else if(i < 40)
			{
				NeiMenDiZiJingYingArr[i] = new Enemy(diZiSprites[i%10], CreateRandomName(), Random.Range(12000,16000), Random.Range(2300,2600), Random.Range(200,280), "", "", Random.Range(100,121), Random.Range(1200,1700), Random.Range(600,900),Random.Range(200,260), -1, 8, true);
			}
		}
	}

	public static EnemyData GetInstance()
	{
		// Returns the roster built on first use of the class, or whatever ChangeInstance last
		// stored.
		return instance;
	}

	public void ChangeInstance(EnemyData enemyData)
	{
		// Writes the static field, so every later GetInstance caller sees the new object, even
		// though this is called on an existing instance.
		instance = enemyData;
	}

	public static List<Enemy> ChooseNFromList(int n, Enemy[] list)
	{
		List<Enemy> chosenList = new List<Enemy>();
		// Asking for more entries than the array holds returns null instead of a list, so callers
		// must check for null.
		if(n >list.Length)
		{
			return null;
		}
		// Retries random picks until n distinct values are collected, so n of zero or less returns
		// an empty list. A null slot counts as one value, so from a partly filled array a null can
		// be chosen. The loop ends only if the array holds at least n distinct values.
		while(chosenList.Count<n)
		{
			// The upper bound is excluded, so i is a valid index from 0 to Length - 1.
			int i = Random.Range(0,list.Length);
			if(!chosenList.Contains(list[i]))
			{
				chosenList.Add(list[i]);
			}
		}
		return chosenList;
	}

	public static string CreateRandomName()
	{
		string randomName = "";
		// Draws an index from 0 to 299, so XS must hold at least 300 characters.
		randomName += XS[Random.Range(0,300)];
		randomName += QZW[Random.Range(0,QZW.Length)];
		// Random.Range(1,101) gives 1 to 100, so a third character is added with a 20 in 100
		// chance, and names are two or three characters long.
		if(Random.Range(1,101) <= 20)
		{
			randomName += QZW[Random.Range(0,QZW.Length)];
		}
		return randomName;
	}
}
