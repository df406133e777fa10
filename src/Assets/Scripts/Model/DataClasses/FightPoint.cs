/// <summary>
/// Keeps one entrant's win and loss count for a group stage. ComparerTwoEnemy settles a match
/// between two entrants without fighting, while RecordRoleFightResult books a real player fight,
/// finding the opponent's entry by reference and the player's entry by name.
/// </summary>
public class FightPoint
{
	public Enemy enemy;
	public int winNum = 0;//胜场
	public int loseNum = 0;//负场

	public FightPoint(Enemy enemy)
	{
		this.enemy = enemy;
	}

	//小组赛中两个弟子之间的比赛，护盾乘攻击力大者胜
	public static void ComparerTwoEnemy(FightPoint a, FightPoint b)
	{
		// Multiplying in long avoids int overflow. Equal products go to b: for example, 100 × 5
		// and 50 × 10 both give 500, so b wins.
		long powerA = (long)a.enemy.enemyHuDun * a.enemy.firstAttack;
		long powerB = (long)b.enemy.enemyHuDun * b.enemy.firstAttack;
		if(powerA > powerB)
		{
			a.winNum++;
			b.loseNum++;
		}
		else
		{
			b.winNum++;
			a.loseNum++;
		}
	}

	//记录玩家与某个对手的比赛结果，玩家的积分为名字与玩家相同的那一个
	public static void RecordRoleFightResult(FightPoint[] points, Enemy enemy, bool win)
	{
		string roleName = Person.GetInstance().personName;
		FightPoint rolePoint = null;
		FightPoint enemyPoint = null;
		for(int i = 0; i < points.Length; i++)
		{
			if(points[i] == null)
			{
				continue;
			}
			if(points[i].enemy == enemy)
			{
				enemyPoint = points[i];
			}
			else if(rolePoint == null && points[i].enemy.enemyName.Equals(roleName))
			{
				rolePoint = points[i];
			}
		}
		if(win)
		{
			if(rolePoint != null)
			{
				rolePoint.winNum++;
			}
			if(enemyPoint != null)
			{
				enemyPoint.loseNum++;
			}
		}
		else
		{
			if(rolePoint != null)
			{
				rolePoint.loseNum++;
			}
			if(enemyPoint != null)
			{
				enemyPoint.winNum++;
			}
		}
	}
}
