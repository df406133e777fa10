/// <summary>
/// Copies all four fields into a new WuJiInfo, so the flags or level on the copy can be changed
/// without touching the original.
/// </summary>
public class WuJiInfo
{
    public WuJi wuji;
    public bool isFirst;    //武器是不是主武器
    public bool isToFight;  //武器是不是要加入战斗
    public int currentLevel;

    public WuJiInfo CloneWuJiInfo()
    {
        return new WuJiInfo
        {
            wuji = this.wuji,
            isFirst = this.isFirst,
            isToFight = this.isToFight,
            currentLevel = this.currentLevel
        };
    }
}
