/*
 * Defines an item asset that is made in the Unity editor under Items/New Item. Each asset holds
 * the shared fields for every item, a block of weapon fields (spirit needed to equip, buffs, and
 * the WuJi the weapon unlocks) and a block of pill fields (qi gains and breakthrough chance).
 */
using UnityEngine;

[CreateAssetMenu(fileName ="New Item",menuName ="Items/New Item") ]
public class Item : ScriptableObject
{
    public string id;
    public string itemName;   //名字
    public string itemImage;
    public Variety variety;   //物品种类
    public SecondVariety secondVariety;  //次物品种类
    [Header("武器类型 whip鞭 hammer锤 halberd戟 palm掌")]
    public WuQivariety wuQivariety;    //武器种类  鞭 锤 戟 掌
    public RareLevel rareLevel;    //物品稀有度
    [Header("使用时要求的最低境界  0-无境界要求")]
    public int useNeedField;   //使用时最低要求的境界
    public bool canUse;   //是否可使用
    public bool canSale;   //是否可出售
    [Header("灵石价格种类")]
    public int lingshiKind;  //0:中品 1: 下品
    [Header("灵石价格")]
    public int salePrice;    //出售价格
    [Header("能否服用  针对一些可服用的非丹药类的天材地宝")]
    public bool canEat;   //是否可服用
    [Header("需要宗门贡献点")]
    public int needGongXianDian;
    //—————————————————武器使用要求
    [Header("此字段仅供 武器 使用")]
    public int needSpirit;  //装配需要的神识
    [Header("通用加成")]
    public float generalBuff;   //战斗中气血神魂的加成
    [Header("武技类型加成")]
    public float wuqiVarietyBuff;     //武技类型的伤害加成
    /// <summary>
    /// Points to a separate WuJi asset, so the skill's per-level power and insight tables live
    /// there rather than on the weapon.
    /// </summary>
    public WuJi itsWuJi;  //该武器学习后解锁的的武技
    [TextArea]
    public string itemDesc;   // 游戏中物品的描述
    // 这里都是丹药属性
    [Header("增加修炼灵气")]
    public long addFieldLingQi;
    [Header("恢复战斗中损耗灵气")]
    public long addFightLingQi;
    [Header("增加第几层的突破概率")]
    public int addProbaLevel;
    public int addProbability;
}
