/*
 * Regenerates an energy value kept by Data. On start it grants energy for the time the app was
 * away. While energy is below 100, it adds one point per minute from a saved "time" deadline and
 * shows the remaining time on a child Text. Pausing or quitting stores the current time under
 * "totaltimewhenout" for the next UpdateEnergy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class TimedChest : MonoBehaviour
{

    private Button chestButton;
    private ulong lastChestOpen;
    private Text timeDisplay;

    [SerializeField] private UIUpgradeManager uiUpgrade;

    [SerializeField] private float timeWait = 10000f;

    void Start()
    {

        UpdateEnergy();

        uiUpgrade.ShowInformationTop();
    }

    void Update()
    {
        // When the deadline has passed and energy is under 100, the next deadline is set one
        // minute ahead and one point is saved; at 100 or more the countdown stops.
        if (DateTimeUtils.instance.GetDurationMinute("time") <= 0 && int.Parse(Data.GetGeneral()["energy"].ToString()) < 100)
        {

            DateTimeUtils.instance.PutDateTime(DateTime.Now.AddMinutes(1), "time");
            Data.SaveGeneral(0, 0, 1);

            uiUpgrade.ShowInformationTop();
        }

        if (int.Parse(Data.GetGeneral()["energy"].ToString()) < 100)
        {
            GetComponentInChildren<Text>().text = DateTimeUtils.instance.GetStringDateTime(DateTimeUtils.instance.GetDurationMinute("time"));
        }
        else
        {
            GetComponentInChildren<Text>().text = "00 : 00";
        }


    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            DateTimeUtils.instance.PutDateTime(DateTime.Now.AddMinutes(0), "totaltimewhenout");
        }
    }
    public void OnApplicationQuit()
    {
        DateTimeUtils.instance.PutDateTime(DateTime.Now.AddMinutes(0), "totaltimewhenout");
    }

    public void UpdateEnergy()
    {

        // The gain is the negated GetDurationMinute of the stored leave time, divided by 60 and
        // rounded, e.g. -300 gives 5. With energy 97 the sum is 102, which is not under 100, so
        // the second branch adds 3; at exactly 100 no branch runs.
        float langiTime = -1 * DateTimeUtils.instance.GetDurationMinute("totaltimewhenout") / 60;
        int sum = int.Parse(Data.GetGeneral()["energy"].ToString()) + Mathf.RoundToInt(langiTime);

        if (sum < 100)
        {
            Data.SaveGeneral(0, 0, Mathf.RoundToInt(langiTime));
            print("So nang luong dc cong " + Mathf.RoundToInt(langiTime));
        }
        else if (int.Parse(Data.GetGeneral()["energy"].ToString()) < 100)
        {
            int d = 100 - int.Parse(Data.GetGeneral()["energy"].ToString());
            Data.SaveGeneral(0, 0, d);
            print("So nang luong dc cong " + d);
        }
        else if (int.Parse(Data.GetGeneral()["energy"].ToString()) > 100)
        {
            Data.SaveGeneral(0, 0, Mathf.RoundToInt(langiTime));
            print("So nang luong dc cong " + Mathf.RoundToInt(langiTime));
        }


    }


}
