// The item assets (Unity's Item and WuJi ScriptableObjects), read once from items.json beside the
// program and shared by every scene load, as Unity's assets are.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public static class Items
{
    private static Dictionary<string, Item> all;

    /// <summary>
    /// Loads items.json on the first call only; later calls reuse it. An unknown name throws
    /// KeyNotFoundException.
    /// </summary>
    public static Item Get(string name)
    {
        if (all == null)
        {
            Dictionary<string, Item> loaded = new Dictionary<string, Item>();
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "items.json"));
            foreach (Item item in JsonConvert.DeserializeObject<List<Item>>(json, new StringEnumConverter()))
            {
                // If two items share a name, the later one in the file wins.
                loaded[item.name] = item;
            }
            // Set only after a full parse, so a failed read leaves it null and the next call
            // retries.
            all = loaded;
        }
        return all[name];
    }

    public static List<Item> List(params string[] names)
    {
        return names.ConvertAll(Get);
    }
}

internal static class ListExtensions
{
    public static List<TOut> ConvertAll<TIn, TOut>(this TIn[] arr, Converter<TIn, TOut> f)
    {
        return new List<TIn>(arr).ConvertAll(f);
    }
}
