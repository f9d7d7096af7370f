/*
 * Counts launches in PlayerPrefs and shows the other-games panel on every third launch. Once the
 * store page has been opened, it stops counting.
 */
using UnityEngine;

public class OtherGamesManager : MonoBehaviour
{
    const string ReactorMarketLink = "https://play.google.com/store/apps/details?id=com.caldevio.reactor";

    const string CounterKey = "counter";
    const string RatedKey = "rated";

	void Start ()
	{
	    if (PlayerPrefs.HasKey(RatedKey))
	    {
	        return;
	    }
        
	    PlayerPrefs.SetInt(CounterKey, PlayerPrefs.GetInt(CounterKey) + 1);

	    // A missing key reads as 0, so the first start stores 1, and the panel opens at counts 3,
	    // 6, 9 and so on.
	    if (PlayerPrefs.GetInt(CounterKey) % 3 == 0)
	    {
	        OtherGamesPanel.Instance.ShowPanel();
        }
	}

    public static void OpenReactorMarket()
    {
        PlayerPrefs.SetInt(RatedKey, 1);

        Application.OpenURL(ReactorMarketLink);
    }


}
