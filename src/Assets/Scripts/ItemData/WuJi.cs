/*
 * Defines a martial-skill asset made under Items/New WuJi; Item.itsWuJi refers to one, and its two
 * nine-entry arrays hold per-level values.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="New WuJi",menuName= "Items/New WuJi")]
public class WuJi : ScriptableObject
{
    public string id;
    public string wujiName;
    public string wujiImage;
    public SecondVariety secondVariety;
    public WuQivariety wuQivariety;
    public RareLevel rareLevel;
    public int maxLevel;
    public int prepareTime;
    [TextArea]
    public string itemDesc;
    public long[] powerArr = new long[9];
    public int[] needGanWuArr = new int[9];
    public int needSpirit;  //装配需要的神识
}
