using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the maps and battle data from Resources/Levels and builds a map's blocks and props under
/// the MapRoot. A map is text, one line a row, the last line the bottom row; each row has eight
/// tokens: '.' empty, a number a block with that many points, '+' the +1-ball prop, 'S' and a
/// number the switch block.
/// </summary>
public class LevelBuilder : MonoBehaviour
{
    public const float CellSize = 0.65f;
    public const float BottomRowY = 1.3f;

    public TextAsset[] levelCount;
    public TextAsset[] H_BattleCount;

    GameObject chunkPrefab;
    GameObject switchPrefab;
    GameObject additionPrefab;

    void Awake()
    {
        levelCount = Resources.LoadAll<TextAsset>("Levels/Map");
        H_BattleCount = Resources.LoadAll<TextAsset>("Levels/H_Map");
        chunkPrefab = Resources.Load<GameObject>("Prefab/Chunk");
        switchPrefab = Resources.Load<GameObject>("Prefab/FixationSwitchSquare");
        additionPrefab = Resources.Load<GameObject>("Prefab/Addition");
    }

    public string GetLevelData(string level) { return Text("Levels/Map/" + level); }
    public string GetBattleData(string level) { return Text("Levels/Battle/" + level); }
    public string GetH_BallData(string map) { return Text("Levels/H_Map/" + map); }
    public string GetH_BattleGiftData(string map) { return Text("Levels/H_Battle/" + map); }

    static string Text(string path)
    {
        return Resources.Load<TextAsset>(path).text;
    }

    /// <summary>Empties the map and builds the blocks and props of this one.</summary>
    public void LoadLevelUsingStr(string map)
    {
        MapRoot root = GetComponent<MapRoot>();
        root.ClearColliders();
        string[] rows = map.Trim().Split('\n');
        for (int i = 0; i < rows.Length; i++)
        {
            LoadRow(rows[i], rows.Length - 1 - i, 1);
        }
    }

    /// <summary>Builds one row; a block's points are its number times scale.</summary>
    public void LoadRow(string row, int rowIndex, int scale)
    {
        MapRoot root = GetComponent<MapRoot>();
        string[] cells = row.Split(new[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int col = 0; col < cells.Length; col++)
        {
            string cell = cells[col];
            if (cell == ".") continue;
            GameObject prefab = cell == "+" ? additionPrefab : cell.StartsWith("S") ? switchPrefab : chunkPrefab;
            GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.name = prefab.name;
            go.transform.SetParent(transform, false);
            go.transform.localScale = Vector3.one * CellSize;
            go.transform.localPosition = new Vector3((float)(-2.6 + 0.65 * (col + 0.5)), (float)(1.3 + 0.65 * rowIndex), 0f);
            BaseCollider collider = go.GetComponent<BaseCollider>();
            collider.startLocalPosition = go.transform.localPosition;
            if (collider is ChunkCollider)
            {
                go.layer = 9;
                ((ChunkCollider)collider).initChunk(int.Parse(cell.TrimStart('S')) * scale);
            }
            else
            {
                ((PropBaseCollider)collider).InitProp(1);
            }
            root.BaseColliders.Add(collider);
            if (go.transform.localPosition.y < MapRoot.TopY) collider.ShowThisCollider();
            else collider.HideThisCollider();
        }
    }
}
