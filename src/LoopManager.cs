/*
 * On Awake, fills two mGameData tables from JSON arrays in Resources/config: loopBattleDic from
 * LoopWeight and loopDurabilityDic from LoopDurability, with each entry giving an ID and a Weight.
 */
using UnityEngine;

using SimpleJson;
public class LoopManager : MonoBehaviour {

    void Awake()
    {
        InitLoopDataInfo();
        GetLoopDurability();
    }
    private void InitLoopDataInfo()
    {
        TextAsset LoopWeightFile = Resources.Load<TextAsset>("config/LoopWeight");
        if (LoopWeightFile.text != null)
        {
            JsonArray weightArray = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(LoopWeightFile.text);

            for (int i = 0; i < weightArray.Count; i++)
            {
                LoopBattle loopItem = new LoopBattle();
                JsonObject weightItem = weightArray[i] as JsonObject;
                loopItem.ID = weightItem.GetString("ID");
                loopItem.weight = weightItem.GetInt("Weight");               
                // Keys are "Loop_" plus the array position, not the entry's ID, so reordering the
                // file changes which key holds which entry.
                mGameData.loopBattleDic.Add("Loop_" + i, loopItem);

            }
        }
    }

    private void GetLoopDurability()
    {
        TextAsset LoopDurabilityFile = Resources.Load<TextAsset>("config/LoopDurability");
        if (LoopDurabilityFile.text != null)
        {
            JsonArray durabilityArray = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(LoopDurabilityFile.text);

            for (int i = 0; i < durabilityArray.Count; i++)
            {
                JsonObject durabilityItem = durabilityArray[i] as JsonObject;
                string loopID = durabilityItem.GetString("ID");
                int loopDurability = durabilityItem.GetInt("Weight");

                // Here the file's ID string is the key, and Weight is stored as the durability
                // value.
                mGameData.loopDurabilityDic.Add(loopID, loopDurability);
            }
        }
    }
}
