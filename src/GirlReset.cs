/*
 * Drives the secretary selection screen. Start reads the saved selected index and unlocked list
 * from ES3 storage, spawns that model (or the girlWenHao placeholder when nothing is unlocked)
 * under the Girl_Model_List object, and shows the matching skill panel and buttons. It also
 * compares the unlocked list with the one saved on the previous visit, and plays a pop-up for each
 * new pass-level unlock. GirlSwitch previews any index: it swaps the spawned model and toggles the
 * buy, ad, equip and info controls by unlock condition. GirlIndex carries the previewed entry
 * across GirlSwitch, RefreshAdProgress and GirlDanceTrigger.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class GirlReset : MonoBehaviour
{
    /// <summary>
    /// Index of the previewed secretary. It indexes girlModels, girlSkills, lockedGirlSkills and
    /// girlHeadIcons in parallel, so those arrays must share one ordering.
    /// </summary>
    public int GirlIndex;

    public GameObject[] girlModels;

    private GameObject model;

    public GameObject[] girlSkills;
    public GameObject[] lockedGirlSkills;

    /// <summary>
    /// An icon's own Image is tinted white when unlocked, and its parent Image carries the normal
    /// or selected background sprite.
    /// </summary>
    public GameObject[] girlHeadIcons;

    public GameObject skill;
    private GameObject lockedSkill;
    public GameObject AttributesObj;
    private GameObject girlsList;

    public GameObject currentGirl;

    public GameObject Effect_DanceMusic;

    public GameObject girlWenHao;

    public GameObject danceButton;
    public GameObject watchAdButton;

    public GameObject bugGirlButton;
    public GameObject equipGirlButton;

    public GameObject equipedInfo;

    public Sprite girlHeadIconBg;
    public Sprite girlHeadIconSelectBg;
    public GameObject effect_Girl_Unlcok;
    public GameObject DanceMusic;
    public List<int> UnlockedGirlList = new List<int>();
    public GameObject dailyRewardsInfo;
    public Text levelToLockInfo;
    public Text adCount;

    public Text coinCount;

    /// <summary>
    /// Unlocked list saved at the end of the previous Start, used to tell which unlocks are new.
    /// </summary>
    List<int> lastSecrectaryList = new List<int>();

    /// <summary>
    /// Indices queued for the unlock pop-up; UnlockAnim empties it when it finishes.
    /// </summary>
    List<int> secrectariesNeedToShow = new List<int>();
    
    public Image unlockedHead;

    public Transform unlockTrans;

    public GameObject unlockPanel;

    private SecretaryConfig unlockConfig;
    
    void Start()
    {
        AttributesObj = GameObject.Find("PlayerAndEnemyAttributes");
        // The saved selection wins; the Attributes value is only the default when no key exists.
        GirlIndex = ES3.Load("GirlIndex", AttributesObj.GetComponent<Attributes>().GirlIndex);
        girlsList = GameObject.Find("Girl_Model_List");
        
        lastSecrectaryList = ES3.Load("LastSecrectaryList", lastSecrectaryList);
        UnlockedGirlList = ES3.Load("UnlockedGirlList", UnlockedGirlList);
        unlockConfig = AttributesObj.GetComponent<Attributes>().unlockSecretaryConfig;

        // With no unlocked secretary the screen falls back to the placeholder model and the first
        // locked skill panel.
        if (UnlockedGirlList.Count > 0)
        {
            for (int i = 0; i < UnlockedGirlList.Count; i++)
            {
                // A white tint marks each unlocked head icon.
                girlHeadIcons[UnlockedGirlList[i]].GetComponent<UnityEngine.UI.Image>().color = Color.white;
            }

            model = (GameObject) girlModels.GetValue(GirlIndex);
            currentGirl = Instantiate(model, transform.position, transform.rotation) as GameObject;
            currentGirl.transform.SetParent(girlsList.transform);
            skill = (GameObject) girlSkills.GetValue(GirlIndex);
            skill.SetActive(true);
            bugGirlButton.SetActive(false);
            watchAdButton.SetActive(false);
            dailyRewardsInfo.SetActive(false);
            levelToLockInfo.gameObject.SetActive(false);
            danceButton.SetActive(true);
            equipedInfo.SetActive(true);
            
            girlHeadIcons[GirlIndex].transform.parent.GetComponent<UnityEngine.UI.Image>().sprite = girlHeadIconSelectBg;
            
            // Starts from all unlocked indices and drops those already seen last time or unlocked
            // by anything other than passing a level. Example: unlocked [0,2,3], last seen [0,2],
            // entry 3 unlocked by PassLevel, so only 3 is shown.
            secrectariesNeedToShow.AddRange(UnlockedGirlList.ToArray());
            foreach (int index in UnlockedGirlList)
            {
                if (lastSecrectaryList.Contains(index) || unlockConfig.GetConfig(index).unlockCond != UnlockCond.PassLevel)
                {
                    secrectariesNeedToShow.Remove(index);
                }
                else
                {
                    Debug.LogError("No " + index + " in unlocked list");
                }
            }
            if (secrectariesNeedToShow.Count > 0)
            {
                StartCoroutine(UnlockAnim());
            }
            
            // Storing the current list makes the same unlocks count as seen on the next Start.
            lastSecrectaryList = UnlockedGirlList;
            ES3.Save("LastSecrectaryList", lastSecrectaryList);
        }
        else
        {
            // Placeholder model, with index 0 highlighted and the daily rewards info shown.
            currentGirl = Instantiate(girlWenHao, transform.position, transform.rotation) as GameObject;
            currentGirl.transform.SetParent(girlsList.transform);
            skill = (GameObject) lockedGirlSkills.GetValue(0);
            skill.SetActive(true);
            dailyRewardsInfo.SetActive(true);
            girlHeadIcons[0].transform.parent.GetComponent<UnityEngine.UI.Image>().sprite = girlHeadIconSelectBg;
        }
    }

    /// <summary>
    /// Shows each queued head in turn: it scales up from zero over 0.25 s, holds until 2.25 s, then
    /// shrinks over 0.25 s. Each head takes 2.5 s, so two heads take 5 s before the panel hides.
    /// </summary>
    IEnumerator UnlockAnim()
    {
        unlockPanel.SetActive(true);
        for (int i = 0; i < secrectariesNeedToShow.Count; i++)
        {
            unlockedHead.sprite = GetGirlHead(secrectariesNeedToShow[i]);
            unlockTrans.localScale = Vector3.zero;
            unlockTrans.DOScale(1, 0.25f);
            yield return new WaitForSeconds(2.25f);
            unlockTrans.DOScale(0, 0.25f);
            yield return new WaitForSeconds(0.25f);
        }
        unlockPanel.SetActive(false);
        // The emptied queue is saved under its own key once every head has shown.
        secrectariesNeedToShow.Clear();
        ES3.Save("SecrectariesNeedToShow", secrectariesNeedToShow);
    }

    /// <summary>
    /// Reloading the unlocked list picks up unlocks made since Start. Attributes.GirlIndex follows
    /// the previewed index whether or not it is unlocked; the saved GirlIndex key is left alone,
    /// for equipping.
    /// </summary>
    public void GirlSwitch(int index)
    {
        UnlockedGirlList = ES3.Load("UnlockedGirlList", UnlockedGirlList);
        AttributesObj.GetComponent<Attributes>().GirlIndex = index;
        if (currentGirl)
        {
            Destroy(currentGirl);
        }

        if (UnlockedGirlList.Contains(index))
        {
            {
                // The outgoing panel comes from girlSkills or lockedGirlSkills depending on
                // whether the previous index is unlocked, so the panel that was active is the one
                // hidden.
                if (UnlockedGirlList.Contains(GirlIndex))
                {
                    skill = (GameObject) girlSkills.GetValue(GirlIndex);
                    skill.SetActive(false);
                    girlHeadIcons[GirlIndex].transform.parent.GetComponent<UnityEngine.UI.Image>().sprite =
                        girlHeadIconBg;
                }

                else if (!UnlockedGirlList.Contains(GirlIndex))
                {
                    skill = (GameObject) lockedGirlSkills.GetValue(GirlIndex);
                    skill.SetActive(false);
                    girlHeadIcons[GirlIndex].transform.parent.GetComponent<UnityEngine.UI.Image>().sprite =
                        girlHeadIconBg;
                }

                // GirlIndex changes only after the old panel and icon are reset, since those steps
                // read the previous value.
                GirlIndex = index;
                model = (GameObject) girlModels.GetValue(GirlIndex);
                currentGirl = Instantiate(model, transform.position, transform.rotation) as GameObject;
                currentGirl.transform.SetParent(girlsList.transform);
                skill = (GameObject) girlSkills.GetValue(GirlIndex);
                skill.SetActive(true);
                bugGirlButton.SetActive(false);
                watchAdButton.SetActive(false);
                dailyRewardsInfo.SetActive(false);
                levelToLockInfo.gameObject.SetActive(false);
                danceButton.SetActive(true);
                
                girlHeadIcons[GirlIndex].transform.parent.GetComponent<UnityEngine.UI.Image>().sprite = girlHeadIconSelectBg;

                //EnableEquiping
                if (GirlIndex == ES3.Load("GirlIndex", 0))
                {
                    equipGirlButton.SetActive(false);
                    equipedInfo.SetActive(true);
                }
                else
                {
                    equipGirlButton.SetActive(true);
                    equipedInfo.SetActive(false);
                }
            }
        }
        else if (!UnlockedGirlList.Contains(index))
        {
            {
                if (UnlockedGirlList.Contains(GirlIndex))
                {
                    skill = (GameObject) girlSkills.GetValue(GirlIndex);
                    skill.SetActive(false);
                    girlHeadIcons[GirlIndex].transform.parent.GetComponent<UnityEngine.UI.Image>().sprite =
                        girlHeadIconBg;
                }

                else if (!UnlockedGirlList.Contains(GirlIndex))
                {
                    skill = (GameObject) lockedGirlSkills.GetValue(GirlIndex);
                    skill.SetActive(false);
                    girlHeadIcons[GirlIndex].transform.parent.GetComponent<UnityEngine.UI.Image>().sprite =
                        girlHeadIconBg;
                }

                GirlIndex = index;
                currentGirl = Instantiate(girlWenHao, transform.position, transform.rotation) as GameObject;
                currentGirl.transform.SetParent(girlsList.transform);
                // Locked entries get the locked skill panel and never the equip button.
                skill = (GameObject) lockedGirlSkills.GetValue(GirlIndex);
                skill.SetActive(true);
                equipGirlButton.SetActive(false);
                
                // For index 0 the daily rewards info replaces the buy, ad and level routes.
                if (GirlIndex == 0)
                {
                    dailyRewardsInfo.SetActive(true);
                    levelToLockInfo.gameObject.SetActive(false);
                    bugGirlButton.SetActive(false);
                    watchAdButton.SetActive(false);
                }
                else
                {
                    var config = unlockConfig.GetConfig(GirlIndex);
                    dailyRewardsInfo.SetActive(false);
                    // The buy button appears only for SpendCoin entries. The price text turns red
                    // when Attributes.Coin is below config.num, e.g. 800 coins against a price of
                    // 1000.
                    bugGirlButton.SetActive(config.unlockCond == UnlockCond.SpendCoin);
                    coinCount.text = $"{config.num}"; //不需要加千分位
                    if (AttributesObj.GetComponent<Attributes>().Coin >= config.num)
                    {
                        coinCount.color = Color.white;
                    }
                    else
                    {
                        coinCount.color = Color.red;
                    }

                    // Ad progress is stored per entry under a key built from the index. The button
                    // shows only for WatchAd entries, and only while progress is below the
                    // required count.
                    var progress = ES3.Load("Girl" + GirlIndex + "AdProgress", 0);
                    watchAdButton.SetActive(progress < config.num && config.unlockCond == UnlockCond.WatchAd);
                    adCount.text = $"{progress}/{config.num}";
                    levelToLockInfo.gameObject.SetActive(config.unlockCond == UnlockCond.PassLevel);
                    // For PassLevel entries, config.num is shown as the level to pass.
                    levelToLockInfo.text = $"通过第{config.num}关后免费获得";
                }
                danceButton.SetActive(false);
                equipedInfo.SetActive(false);
                girlHeadIcons[GirlIndex].transform.parent.GetComponent<UnityEngine.UI.Image>().sprite = girlHeadIconSelectBg;
            }

            
        }
    }

    /// <summary>
    /// Refreshes the ad counter for the previewed entry. Stored progress 2 of 3 shows 2/3 with the
    /// button on; 3 of 3 hides it.
    /// </summary>
    public void RefreshAdProgress()
    {
        var progress = ES3.Load("Girl" + GirlIndex + "AdProgress", 0);
        var config = unlockConfig.GetConfig(GirlIndex);
        adCount.text = $"{progress}/{config.num}";
        watchAdButton.SetActive(progress < config.num);
    }
    
    /// <summary>
    /// Replaces the spawned model with a fresh instance of the previewed model and spawns the music
    /// effect at (0,1,0). It then sends GirlDance to the first PlayMakerFSM in the new model's
    /// hierarchy, which the model prefab must contain.
    /// </summary>
    public void GirlDanceTrigger()
    {
        Destroy(currentGirl);
        model = (GameObject) girlModels.GetValue(GirlIndex);
        currentGirl = Instantiate(model, transform.position, transform.rotation) as GameObject;

        Instantiate(Effect_DanceMusic, new Vector3(0f, 1f, 0f), transform.rotation);

        currentGirl.transform.SetParent(girlsList.transform);

        PlayMakerFSM girlsFs;
        girlsFs = currentGirl.GetComponentInChildren<PlayMakerFSM>();
        {
            girlsFs.SendEvent("GirlDance");
        }
    }

    /// <summary>
    /// Returns the sprite on the head icon's Image; the unlock pop-up uses it.
    /// </summary>
    public Sprite GetGirlHead(int index)
    {
        return girlHeadIcons[index].GetComponent<UnityEngine.UI.Image>().sprite;
    }
}
