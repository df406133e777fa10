public enum Variety {
    WuQi = 0, GongFa = 1, WuJi = 2, DanYao = 3
    , HuoBi = 4, CaiLiao = 5, ZhenFaFuLu = 6, LingChong = 7
    , KuiLei = 8, XinWu = 9, QiTa = 10
}
public enum WuQivariety
{
    defense = 0, sword = 1, knife = 2, spear = 3, stick = 4, fist = 5
, axe = 6, whip = 7, hammer = 8, halberd = 9, jian = 10, palm = 11, speed = 12, general = 13
}
