using UnityEngine;

public class IdleTimer : MonoBehaviour {

	/// <summary>
	/// Whole seconds since device boot; integer division drops the fractional milliseconds before
	/// conversion, e.g. 12345 ms gives 12.
	/// </summary>
	static double GetAndroidElapsedRealtime()
	{
		AndroidJavaClass clock = new AndroidJavaClass("android.os.SystemClock");
		long elapsedRealtime = clock.CallStatic<long>("elapsedRealtime");
		return System.Convert.ToDouble(elapsedRealtime / 1000);
	}
    
	static double GetAppleElapsedRealtime()
	{
		return -1;
	}

	public static double GetElapsedTime()
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		return IdleTimer.GetAndroidElapsedRealtime();
#else
		return IdleTimer.GetAppleElapsedRealtime();
#endif
	}
}
