using UnityEngine;

public class DisableOn : MonoBehaviour
{
	public enum Disable
	{
		Android,
		iOS
	}
	public Disable _Disable;
	// Use this for initialization
	void Awake ()
	{
		#if UNITY_ANDROID
		if(_Disable == Disable.Android)
		{
			this.gameObject.SetActive(false);
		}
		#elif UNITY_IOS
		if(_Disable == Disable.iOS)
		{
			this.gameObject.SetActive(false);
		}
		#endif		
	}
}
