/*
 * Plain data holder for one opponent: its sprite, name, shield, body and soul values, two skill
 * names, fixed attack values, rampage shield, rewards, insight and sparring flag. The constructor
 * sets every field except rewardList. That list starts empty, and callers add ItemInfo entries to
 * it after construction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy {
    public string enemySprite;     //小怪或者woldboss仍然需要有自己的形象
    public string enemyName;     //怪物名称
    public int enemyHuDun;    //怪物的护盾值
    public int enemyTiPo;     //怪物的体魄值
    public int enemyShenHun;     //怪物的神魂值
    public string wujiName_1;   //怪物武技名称
    public string wujiName_2;   //怪物武技名称   两个
    public int enemyRegeneration;    //怪物造成伤害恢复的护盾值

    public int firstAttack;   //固定攻击名称
    public int rampageHuDun;    //怪物开始狂暴施加的护盾
    public int secondAttack;   //固定攻击名称
    /// <summary>
    /// One list holds both weapon and material rewards; rewardTimes is kept separately.
    /// </summary>
    public List<ItemInfo> rewardList = new List<ItemInfo>();   //奖励列表这回是武器 材料 一起
    public int rewardTimes;   //玩家赢得的奖励次数
    public int wuxueGanWu;   //武学感悟
    public bool isQieCuo; // 是否允许切磋

    /// <summary>
    /// Takes 14 values in field order. The last three parameters share their field names, so this.
    /// is needed to assign them.
    /// </summary>
    public Enemy(string sp, string name, int hudun, int tipo, int shenhun, string wujiName1, string wujiName2, int regene, int firstA, int rampage, int secondA,int rewardTimes, int wuxueGanWu, bool isQieCuo) {
        this.enemySprite = sp;
        this.enemyName = name;
        this.enemyHuDun = hudun;
        this.enemyTiPo = tipo;
        this.enemyShenHun = shenhun;
        this.wujiName_1 = wujiName1;
        this.wujiName_2 = wujiName2;
        this.enemyRegeneration = regene;
        this.firstAttack = firstA;
        this.rampageHuDun = rampage;
        this.secondAttack = secondA;
        this.rewardTimes = rewardTimes;
        this.wuxueGanWu = wuxueGanWu;
        this.isQieCuo = isQieCuo;
    }
}
