/*
 * Gold drop tables: each group has a percent chance and weighted amount ranges.
 */
using System;

[Serializable]
public class GoldGroup
{
    public int groupID;
    public float chance;
    public GoldData[] golds;
}

[Serializable]
public class GoldData
{
    public float chance;
    public int min;
    public int max;
}
