using UnityEngine;

/// <summary>
/// Counts down to targetTime (seconds since 1970): UpdateTimeUI once a second while time is left,
/// then TimeIsOut once.
/// </summary>
public class CountdownTime : MonoBehaviour {
	public UILabel showTime;
	public long targetTime;
	float _nextTick;
	bool _timeOut;

	public virtual void OnEnable () {
		_nextTick = 0;
		_timeOut = false;
	}

	void Update () {
		if (_timeOut)
			return;
		_nextTick -= RealTime.deltaTime;
		if (_nextTick > 0)
			return;
		_nextTick = 1;
		long leftTime = targetTime - DateTimeExtension.currenttimemillis (ServerTime.Instance.GetTime ()) / 1000;
		if (leftTime > 0) {
			UpdateTimeUI ((int)leftTime);
		} else {
			_timeOut = true;
			TimeIsOut ();
		}
	}

	public virtual void UpdateTimeUI (int leftTime) {
		showTime.text = Util.ToTimeMinutes (leftTime);
	}

	public virtual void TimeIsOut () {
	}
}
