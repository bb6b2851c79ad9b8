using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tables read from the CSV files in Resources/Data, each with a header line.
/// </summary>
public class GameData : Singleton<GameData>
{
    public CSVHoleData[] cSVHoleDatas;
    public CSVSkinHole[] cSVSkinHoles;

    private void Awake()
    {
        cSVHoleDatas = ReadCSV("Data/HoleData", c => new CSVHoleData
        {
            ExpToUpSize = int.Parse(c[0]),
            Scale = float.Parse(c[1], CultureInfo.InvariantCulture),
            Speed = float.Parse(c[2], CultureInfo.InvariantCulture)
        });
        cSVSkinHoles = ReadCSV("Data/SkinHole", c => new CSVSkinHole { ID = int.Parse(c[0]), URL_Prefab = c[1] });
    }

    static T[] ReadCSV<T>(string path, Func<string[], T> row)
    {
        return Resources.Load<TextAsset>(path).text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Skip(1).Select(line => row(line.Split(','))).ToArray();
    }
}

/// <summary>
/// One size level: the experience to leave it, the hole's scale and its speed per physics tick.
/// </summary>
public class CSVHoleData
{
    public int ExpToUpSize;
    public float Scale;
    public float Speed;
}

public class CSVSkinHole
{
    public int ID;
    public string URL_Prefab;
}
