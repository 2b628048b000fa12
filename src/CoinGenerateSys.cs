/*
 * Works out how many coins each office has piled up since its last collection. InitOfficeData
 * reads the office count and hire string. For each unlocked, hired office it turns the saved
 * file-time stamp into a capped coin count. Any other office, or one whose stamp is missing or
 * won't parse, is reset to zero with a fresh stamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinGenerateSys : MonoBehaviour
{
    public CoinGenerateConfig config;
    public List<int> generateCoins;

    private void Awake()
    {
        // One slot per possible office, all zero; config must be assigned before Awake.
        generateCoins = new List<int>();
        for (int i = 0; i < config.maxLevel; i++)
        {
            generateCoins.Add(0);
        }
    }

    public int officeLevel;
    public void InitOfficeData()
    {
        officeLevel = ES3.Load<int>("OfficeLevel", 0);
        string hireEmployees = ES3.Load<string>("HireEmployees", "");
        for (int i = 0; i < officeLevel; i++)
        {
            string lastGetCoinTime = "";
            if (ES3.KeyExists("LastGetCoinTime" + i))
            {
                lastGetCoinTime = ES3.Load<string>("LastGetCoinTime" + i);
            }
            // hireEmployees holds one '0' or '1' per office, and a '1' marks that office as hired.
            if (!string.IsNullOrEmpty(lastGetCoinTime) && !string.IsNullOrEmpty(hireEmployees) && hireEmployees[i] == '1')
            {
                long temp = 0;
                if (long.TryParse(lastGetCoinTime, out temp))
                {
                    DateTime dt = DateTime.FromFileTime(temp);
                    generateCoins[i] = CaculateGenerateCoins(dt);
                }
                else
                {
                    ResetOfficeData(i);
                }
            }
            else
            {
                ResetOfficeData(i);
            }
        }
    }

    private int CaculateGenerateCoins(DateTime date)
    {
        float time = (float)(DateTime.Now - date).TotalSeconds;
        // Time before the stamp gives a negative count, and the clamp turns it into 0.
        return Mathf.Clamp(GetGenerateCoins(time), 0, config.maxCoinsPerOffice);
    }

    public int GetGenerateCoins(float passedTime)
    {
        // Whole intervals are rounded to the nearest: 170 seconds at 60 per interval gives 3, so
        // 30 coins.
        return Mathf.RoundToInt(passedTime / config.generateInterval) * config.generateCoinNum;
    }

    public void ResetOfficeData(int index)
    {
        generateCoins[index] = 0;
        ES3.Save("LastGetCoinTime" + index, DateTime.Now.ToFileTime().ToString());
    }
}
