/// <summary>
/// Enums that classify items: the main category, the weapon kind, and two enums whose values index
/// per-category arrays; Total is -1, outside the 0–10 category range.
/// </summary>
public enum Variety {
    WuQi = 0, GongFa = 1, WuJi = 2, DanYao = 3
    , HuoBi = 4, CaiLiao = 5, ZhenFaFuLu = 6, LingChong = 7
    , KuiLei = 8, XinWu = 9, QiTa = 10
    , Total = -1 //全部种类（仓库的“全部”）
}
public enum WuQivariety
{
    defense = 0, sword = 1, knife = 2, spear = 3, stick = 4, fist = 5
, axe = 6, whip = 7, hammer = 8, halberd = 9, jian = 10, palm = 11, speed = 12, general = 13
, _none = 14 //无武器类型
}
//次物品种类：ItemController.varietyArr[(int)variety]中的下标
public enum SecondVariety
{
    /// <summary>
    /// Eight values, 0 to 7, so this enum can address at most eight sub-kinds per category.
    /// </summary>
    zero = 0, one = 1, two = 2, three = 3
    , four = 4, five = 5, six = 6, seven = 7
}
//物品稀有度：ItemController.rareArr[(int)variety]中的下标
//如法器 低阶法器0 ... 顶阶神器15；武技功法 人阶低级0 ... 帝阶高级11；丹药 凡品丹药0 一品丹药1 ... 无上玄丹10
public enum RareLevel
{
    zero = 0, one = 1, two = 2, three = 3
    , four = 4, five = 5, six = 6, seven = 7
    , eight = 8, nine = 9, ten = 10, eleven = 11
    , twelve = 12, thirteen = 13, fourteen = 14, fifteen = 15
}
