/*
 * Stores timestamps in PlayerPrefs as '#'-separated year, month, day, hour, minute and second, and
 * reads them back as a signed offset in seconds from now. It also formats second counts as clock
 * text and uses the stored exit time to add energy for the minutes spent away. UpdateEnergy relies
 * on GetDurationMinute returning a negative value for a past time. It ends by saving the current
 * time under the same key, so the next call counts only the new gap.
 */
using UnityEngine;

public class DateTimeUtils : MonoBehaviour
{
    public static DateTimeUtils instance;

    private void Awake()
    {
        instance = this;
    }

    string GetPutDateTime(string key)
    {
        return PlayerPrefs.GetString(key, " ");
    }

    public void PutDateTime(System.DateTime dateInput, string key)
    {
        string putDateTime = dateInput.Year + "#" + dateInput.Month + "#" + dateInput.Day + "#" + dateInput.Hour + "#" + dateInput.Minute + "#" + dateInput.Second;
        PlayerPrefs.SetString(key, putDateTime);
        PlayerPrefs.Save();
    }

    //return seconds
    public float GetDurationMinute(string key)
    {
        // A missing key reads back as an empty string and falls to the else branch, which yields
        // roughly zero seconds.
        if (PlayerPrefs.GetString(key).Trim().Length > 1)
        {
            string[] arrDateTimePut = GetPutDateTime(key).Split('#');
            string tempStr = string.Empty;
            for (int i = 0; i < arrDateTimePut.Length; i++)
            {
                tempStr += arrDateTimePut[i] + "/";
            }

            System.DateTime dateTimePut = new System.DateTime(int.Parse(arrDateTimePut[0]), int.Parse(arrDateTimePut[1]), int.Parse(arrDateTimePut[2]), int.Parse(arrDateTimePut[3]), int.Parse(arrDateTimePut[4]), int.Parse(arrDateTimePut[5]));
            // Stored time minus now: a time 30 minutes in the past gives about -1800.
            System.TimeSpan durationTime = dateTimePut - System.DateTime.Now;
            return (float)durationTime.TotalSeconds;
        }
        else
        {
            System.DateTime dateTimePut = System.DateTime.Now;
            System.TimeSpan durationTime = dateTimePut - System.DateTime.Now;
            return (float)durationTime.TotalSeconds;
        }
    }

    public string GetStringDateTime(float duration)
    {
        System.TimeSpan timespan = System.TimeSpan.FromSeconds(duration);

        string day = string.Empty, hours = string.Empty, minutes = string.Empty, seconds = string.Empty;

        int _seconds = timespan.Seconds;
        int _minutes = timespan.Minutes;
        int _hours = timespan.Hours;
        int _days = timespan.Days;

        if (_days > 0)
            day = _days.ToString() + ":";
        if (_days > 0 || _hours > 0)
            hours = _hours.ToString() + ":";

        // Example: 3725 seconds gives no day part, then '1:', '02:' and '05', so '1:02:05'; 45
        // seconds gives '00:45'.
        minutes = ((_minutes >= 10) ? string.Empty + _minutes : "0" + _minutes) + ":";

        seconds = ((_seconds >= 10) ? string.Empty + _seconds : "0" + _seconds) + string.Empty;

        if (_minutes == 0)
        {
            minutes = "00" + ":";
        }

        return day + hours + minutes + seconds;
    }

    public void UpdateEnergy()
    {
        // Negating and dividing by 60 turns the past offset into elapsed minutes, so -1800 becomes
        // 30.
        float minutes = -1 * instance.GetDurationMinute("totaltimewhenout") / 60;
        int energy = int.Parse(Data.GetGeneral()["energy"].ToString()) + Mathf.RoundToInt(minutes);
        // Example: stored energy 80 plus 30 minutes gives 110, so the else branch adds only 20 to
        // reach 100; with energy 40 the full 30 is added. At exactly 100, nothing is added.
        if (energy < 100)
        {
            Data.SaveGeneral(0, 0, Mathf.RoundToInt(minutes));
            print("So nang luong dc cong " + Mathf.RoundToInt(minutes));
        }
        else
        {
            if (int.Parse(Data.GetGeneral()["energy"].ToString()) < 100)
            {
                int energy2 = 100 - int.Parse(Data.GetGeneral()["energy"].ToString());
                Data.SaveGeneral(0, 0, energy2);
                print("So nang luong dc cong " + energy2);
            }
            else if (int.Parse(Data.GetGeneral()["energy"].ToString()) > 100)
            {
                Data.SaveGeneral(0, 0,Mathf.RoundToInt( minutes));
                print("So nang luong dc cong " +Mathf.RoundToInt( minutes));
            }
        }
        instance.PutDateTime(System.DateTime.Now.AddMinutes(0), "totaltimewhenout");
    }
   
}
