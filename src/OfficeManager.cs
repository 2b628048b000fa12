/*
 * Drives the office floor: per-office hire buttons, employee figures, coin-collect buttons and the
 * hire dialog. Start waits a frame and reads the saved office level and hire string. For each of
 * maxLevel offices it makes a hire button, an employee and a coin button, kept at the same index
 * in hireBtns, employees and coinBtns; FollowRect keeps the buttons over their objects. It then
 * calls Init every generateInterval, and Init recomputes pending coins through CoinGenerateSys and
 * shows, restyles or hides each coin button.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OfficeManager : MonoBehaviour
{
    public static OfficeManager inst;
    public CoinGenerateSys coinGenerateSys;
    public Transform[] offices;
    public Transform[] hirePoses;
    public APRController employee;
    public Button hireBtn;
    public Button coinBtn;
    public Sprite collectable, full;
    public List<APRController> employees = new List<APRController>();
    public List<Button> hireBtns = new List<Button>();
    public List<Button> coinBtns = new List<Button>();
    public GameObject hirePanel;
    public Text hireDesc;
    public Text hireBtnDesc,hirePrice;
    public Image upgradeAdIcon, hireAdIcon;
    public Button confirmHireBtn;
    Button lastClickedHireBtn;
    Camera cam;

    private void Awake()
    {
        inst = this;
    }

    IEnumerator Start()
    {
        // Defers the rest of setup by one frame.
        yield return null;
        cam = Camera.main;
        // Saved count of unlocked offices, or 0 when nothing is saved.
        int level = ES3.Load<int>("OfficeLevel", 0);
        string employees;
        if (ES3.KeyExists("HireEmployees"))
        {
            employees = ES3.Load<string>("HireEmployees");
        }
        else
        {
            employees = new string('0', coinGenerateSys.config.maxLevel);
        }
        Debug.Log(level + " " + employees);
        // Indexes offices and hirePoses up to maxLevel, so both must hold at least that many
        // entries; without a saved hire string every office counts as unhired.
        for (int i = 0; i < coinGenerateSys.config.maxLevel; i++)
        {
            Button newHireBtn = Instantiate(hireBtn, hireBtn.transform.parent);
            newHireBtn.transform.localPosition = Vector3.zero;
            hireBtns.Add(newHireBtn);
            newHireBtn.GetComponent<FollowRect>().target = offices[i].transform;

            // A hire button shows only for an unlocked office without a '1' in the hire string:
            // level 3 with "100..." shows buttons 1 and 2.
            newHireBtn.gameObject.SetActive(level > i && employees[i] != '1');

            // Every office gets an employee at its hire position, hidden until hired, so later
            // code only toggles it.
            APRController m_employee = Instantiate(this.employee, hirePoses[i].position, this.employee.transform.rotation);
            this.employees.Add(m_employee);
            m_employee.gameObject.SetActive(employees[i] == '1');

            Button newCoinBtn = Instantiate(coinBtn, coinBtn.transform.parent);
            newCoinBtn.transform.localPosition = Vector3.zero;
            // Coin buttons follow the employee figure, not the office.
            newCoinBtn.GetComponent<FollowRect>().target = m_employee.transform;
            coinBtns.Add(newCoinBtn);
        }
        // Refreshes at once, then every generateInterval seconds, while this object stays active
        // in the hierarchy.
        while (gameObject.activeInHierarchy)
        {
            Init();

            yield return new WaitForSeconds(coinGenerateSys.config.generateInterval);
        }
    }

    public void ToggleUpgradeAdMark(bool isOpen)
    {
        upgradeAdIcon.gameObject.SetActive(isOpen);
    }

    public void Init()
    {
        // Recomputes generateCoins from the saved stamps first, so the counts read below are
        // current.
        coinGenerateSys.InitOfficeData();
        int index = 0;
        // index walks the list in order and ties each coin count to the button and employee at the
        // same position.
        coinGenerateSys.generateCoins.ForEach(coin =>
        {
            string employees;
            if (ES3.KeyExists("HireEmployees"))
            {
                employees = ES3.Load<string>("HireEmployees");
            }
            else
            {
                employees = "";
            }
            // Shows the button for an office with coins whose index is at most officeLevel; any
            // other office hides it.
            if (coin > 0 && coinGenerateSys.officeLevel >= index)
            {
                // Only a newly shown button pops in from zero scale over 0.2 s; a button already
                // visible keeps its scale.
                if (!coinBtns[index].gameObject.activeInHierarchy)
                {
                    coinBtns[index].gameObject.SetActive(true);
                    coinBtns[index].transform.localScale = Vector3.zero;
                    coinBtns[index].transform.DOScale(1, 0.2f);
                }
                // At or above the per-office cap, both the button and its first child take the
                // full sprite; below it they take collectable.
                if (coin >= coinGenerateSys.config.maxCoinsPerOffice)
                {
                    coinBtns[index].image.sprite = full;
                    //写死的，因为特效被隐藏了所有找不到子物体
                    coinBtns[index].transform.GetChild(0).GetComponent<Image>().sprite = full;
                }
                else
                {
                    coinBtns[index].image.sprite = collectable;
                    //写死的，因为特效被隐藏了所有找不到子物体
                    coinBtns[index].transform.GetChild(0).GetComponent<Image>().sprite = collectable;
                }
            }
            else
            {
                coinBtns[index].gameObject.SetActive(false);
            }
            // Without a saved hire string, the employee figures keep their current visibility.
            if (!string.IsNullOrEmpty(employees))
            {
                this.employees[index].gameObject.SetActive(employees[index] == '1');
            }
            index++;
        });
    }

    Vector2 GetBtnPos(Transform obj3d)
    {
        // Projects the world position to screen, then into the coin buttons' parent rect; a null
        // object yields the zero vector.
        Vector2 pos = new();
        if (obj3d != null)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(coinBtn.transform.parent as RectTransform, RectTransformUtility.WorldToScreenPoint(cam, obj3d.position), cam, out pos);
        }
        return pos;
    }

    public void OnCoinBtn(Button btn)
    {
        // Hides the pressed button; Init shows it again once that office has coins.
        btn.gameObject.SetActive(false);

        int index = coinBtns.IndexOf(btn);
        // Credits the office's pending coins before ResetOfficeData zeroes them and saves the
        // current time as the new start.
        AttributeManager.inst.AddCoin(coinGenerateSys.generateCoins[index], RewardReason.OfficeEarn, btn.transform);
        coinGenerateSys.ResetOfficeData(index);
    }

    public Transform GetOffice(int level)
    {
        return offices[level];
    }

    public Button GetHireBtn(int index)
    {
        return hireBtns[index];
    }

    public void OnHireBtn(Button btn)
    {
        lastClickedHireBtn = btn;

        // Pops the panel in from zero scale over 0.2 s.
        hirePanel.gameObject.SetActive(true);
        hirePanel.transform.localScale = Vector3.zero;
        hirePanel.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);

        string hisEmployees;
        if (ES3.KeyExists("HireEmployees"))
        {
            hisEmployees = ES3.Load<string>("HireEmployees");
        }
        else
        {
            hisEmployees = "";
        }

        // Without saved hires, every office counts as unhired.
        if (string.IsNullOrEmpty(hisEmployees))
        {
            for (int i = 0; i < inst.coinGenerateSys.config.maxLevel; i++)
            {
                hisEmployees += "0";
            }
        }

        // The hired count is the number of non-'0' characters: "1010" gives 2.
        var hireNum = hisEmployees.Replace("0", "").Length;
        // One hour of output for one employee: with 60-second intervals and 10 coins, 600.
        var extraCoin = coinGenerateSys.GetGenerateCoins(3600);
        hireDesc.text = string.Format("每小时产出金币{0} <color=#00FF22> (+{1})</color>", extraCoin * hireNum, extraCoin);
        // Each hire costs one base price more than the last: two hired at base 500 makes the next
        // cost 1500.
        int hirePrice = (hireNum+1) * inst.coinGenerateSys.config.baseHirePrice;
        this.hirePrice.text = hirePrice.ToString();
        // When the player can afford it, confirm is enabled and the ad mark is hidden; otherwise
        // confirm works, and the ad mark shows, only while a FreeEmployee ad is ready.
        if (AttributeManager.inst.attributes.Coin >= hirePrice)
        {
            this.hirePrice.color = Color.white;
            confirmHireBtn.interactable = true;
            hireBtnDesc.text = "招募员工";
            hireAdIcon.gameObject.SetActive(false);
        }
        else
        {
            this.hirePrice.color = Color.red;
            confirmHireBtn.interactable = AdsManager.inst.IsAdsReady(AdsPos.FreeEmployee);
            hireAdIcon.gameObject.SetActive(AdsManager.inst.IsAdsReady(AdsPos.FreeEmployee));
        }
    }

    public void OnConfirmHireBtn()
    {
        hirePanel.gameObject.SetActive(false);
        // OnHire receives the clicked button's office index; a true result hides that hire button,
        // and false keeps it shown.
        lastClickedHireBtn.gameObject.SetActive(!AttributeManager.inst.attributes.OnHire(hireBtns.IndexOf(lastClickedHireBtn)));
    }

    public void OnCloseHirePanelBtn()
    {
        hirePanel.gameObject.SetActive(false);
    }

    public void AddEmployee(int index)
    {
        employees[index].gameObject.SetActive(true);
    }
}
