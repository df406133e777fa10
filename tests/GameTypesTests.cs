/*
 * Calls game types directly, with no UI: moving memory to a new life, and booking group-match
 * results for the sect competition. The class does not derive from Game, so it uses the singletons
 * as they stand.
 */
using Xunit;

// 新补的游戏类型上，各项工作所依赖的规则
public class GameTypesTests
{
    [Fact]
    public void BeginNextMemoryKeepsEarlierLivesAndMovesRank()
    {
        MemoryData memory = MemoryData.GetInstance();
        memory.memoryList[memory.rank] += "前世的记忆";
        int lives = memory.memoryList.Count;

        // BeginNextMemory appends an empty entry and points rank at it, leaving earlier lives
        // untouched.
        memory.BeginNextMemory();

        Assert.Equal(lives + 1, memory.memoryList.Count);
        Assert.Equal(lives, memory.rank);
        Assert.Equal("", memory.memoryList[memory.rank]);
        Assert.EndsWith("前世的记忆", memory.memoryList[lives - 1]);
    }

    private static Enemy Disciple(string name, int huDun, int attack)
    {
        // Only the name, shield (third argument) and attack (ninth) vary between these enemies.
        return new Enemy(null, name, huDun, 100, 100, "", "", 10, attack, 100, 10, 1, 1, true);
    }

    [Fact]
    public void GroupMatchGoesToTheStrongerByShieldTimesAttack()
    {
        FightPoint strong = new FightPoint(Disciple("甲", 1000, 30));
        FightPoint weak = new FightPoint(Disciple("乙", 2000, 10));

        // 1000 × 30 = 30000 beats 2000 × 10 = 20000, so the side with half the shield wins,
        // whatever the argument order.
        FightPoint.ComparerTwoEnemy(weak, strong);

        Assert.Equal(1, strong.winNum);
        Assert.Equal(0, strong.loseNum);
        Assert.Equal(1, weak.loseNum);
        Assert.Equal(0, weak.winNum);
    }

    [Fact]
    public void PlayersFightIsBookedOnBothPoints()
    {
        Person.GetInstance().personName = "韩立";
        Enemy rival = Disciple("乙", 1000, 10);
        // The player's point is found by a name equal to personName, so the third point stands for
        // the player.
        FightPoint[] points = { new FightPoint(Disciple("甲", 1000, 10)), new FightPoint(rival), new FightPoint(Disciple("韩立", 1, 1)) };

        // Each call books the result on the player's point and the opposite result on the rival's.
        // One win and one loss leave both points with 1 each and the first point untouched.
        FightPoint.RecordRoleFightResult(points, rival, true);
        FightPoint.RecordRoleFightResult(points, rival, false);

        Assert.Equal(1, points[2].winNum);
        Assert.Equal(1, points[2].loseNum);
        Assert.Equal(1, points[1].winNum);
        Assert.Equal(1, points[1].loseNum);
        Assert.Equal(0, points[0].winNum + points[0].loseNum);
    }
}
