/*
 * Runs a countdown whose target time is kept in PlayerPrefs under keys built from _TimerID, so it
 * carries over between sessions. Start restores a saved target or begins a new one. Update redraws
 * the remaining time every frame and, at zero, shows COLLECT and enables the button.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class BonusTimer : MonoBehaviour
{
    public GUIItemButton _Button;
    public Text _TimerText;
    public string _TimerID = "DailyBonus";
    public double _TimeInSeconds = 10;
    int miTimerActive;
    DateTime mTargetDate;

    private void Start()
    {
        _Button.SetInteractable(false);

        miTimerActive = PlayerPrefs.GetInt(_TimerID+"Active", 0);
        if (miTimerActive == 1)
        {
            string target = PlayerPrefs.GetString(_TimerID + "_TimeStampTarget");
            // The target goes to text and back through Convert, so it uses local time and the
            // current culture's date format.
            mTargetDate = System.Convert.ToDateTime(target);
        }
        else
        {
            ActivateTimer();
        }
    }
    void ActivateTimer()
    {
        _Button.SetInteractable(false);
        mTargetDate = DateTime.Now.AddSeconds(_TimeInSeconds);
        string target = System.Convert.ToString(mTargetDate);
        PlayerPrefs.SetString(_TimerID + "_TimeStampTarget", target);

        miTimerActive = 1;
        PlayerPrefs.SetInt(_TimerID+"Active", miTimerActive);
    }
    private void Update()
    {
        if (miTimerActive == 1)
        {
            TimeSpan timeDiff = mTargetDate.Subtract(DateTime.Now);
            // Only the hours, minutes and seconds parts are shown, so days drop out: 25 hours left
            // shows 01 : 00 : 00.
            string hrs = timeDiff.Hours.ToString("D2");
            string mins = timeDiff.Minutes.ToString("D2");
            string seconds = timeDiff.Seconds.ToString("D2");
            _TimerText.text = hrs + " : " + mins + " : " + seconds;
            if (timeDiff.TotalSeconds <= 0)
            {
                OnBonusAvailable();
                // Only the in-memory flag is cleared; the saved Active key stays 1, so a later
                // Start reloads the past target and the first Update shows COLLECT at once.
                miTimerActive = 0;
            }

        }

    }
    void OnBonusAvailable()
    {
        _TimerText.text = "COLLECT";
        _Button.SetInteractable(true);
    }
    public void ResetBonusTimer()
    {
        miTimerActive = PlayerPrefs.GetInt(_TimerID+"Active", 0);
        ActivateTimer();
    }
}
