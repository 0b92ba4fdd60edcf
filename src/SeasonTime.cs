/*
 * Counts down to the stored season end, showing the remaining time as whole days when more than a
 * day is left, otherwise in Util's minute format. The end date is shown alongside, and once time
 * runs out a no-season message is shown.
 */
using UnityEngine;
using System;

public class SeasonTime : CountdownTime
{

    // Use this for initialization
    public override void OnEnable()
    {
        base.OnEnable();
        // Read back in seconds, as UpdateSeasonInfo saved it.
        targetTime = GameRunningData.LoadData<long>(Pref_Key.SeasonEndTime.ToString());
    }

    public override void UpdateTimeUI(int leftTime)
    {
        String strTimeEnd = string.Empty;

        // Integer division: 200000 s becomes 2 days. Exactly 86400 s goes to the minute format.
        if (leftTime > 24 * 3600)
        {
            strTimeEnd = leftTime / (24 * 3600) + "天";
        }
        else
        {
            strTimeEnd = Util.ToTimeMinutes(leftTime);
        }

        // The target is multiplied by 1000 because it is stored in seconds and the conversion
        // takes milliseconds.
        System.DateTime dt = DateTimeExtension.ConvertLongDateTime(targetTime * 1000);
        showTime.text = string.Format(GlobalText.SeasonTime, dt.Month, dt.Day, dt.Hour, dt.Minute, strTimeEnd);
    }

    public override void TimeIsOut()
    {
        if (showTime != null)
        {
            showTime.text = GlobalText.NoSeasonTime;
        }
    }
}
