/*
 * Singleton confirmation panel offering to watch an ad for a skin upgrade or doubled earnings. The
 * Show variants set the prompt text and activate the panel, and subscribers hear the answer
 * through the static OnYes and OnNo events.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class YesNoPanel : MonoBehaviour
{

	public static YesNoPanel Instance;

	public Transform panel;
	public TextMeshProUGUI HeaderText; 
	public TextMeshProUGUI InfoText;

	void Awake(){
        // Instance is reassigned on every Awake, so the most recently awakened panel is the one
        // used.
        Instance = this;
	}

    public void ShowUpgrade()
    {
        InfoText.text = "Do you want to watch\na video  <sprite=0> AD\nand upgrade your skin?";
        Show();
    }

    public void ShowDouble()
    {
        InfoText.text = "Do you want to watch\na video  <sprite=0> AD\ndouble your earnings?";
        Show();
    }

    public delegate void Yes();
	public static event Yes OnYes;

	public delegate void No();
	public static event No OnNo;

    /// <summary>
    /// OnYes is raised first, then Hide raises OnNo, so No subscribers also run after a yes.
    /// </summary>
    public void YesClick()
    {
        OnYes?.Invoke();
        Hide();
    }

	void Show(){
        panel.gameObject.SetActive(true);
	}

	public void Hide(){
        OnNo?.Invoke();
        panel.gameObject.SetActive(false);
	}

    public void Double()
    {
        // Hide runs before the money is doubled, so OnNo subscribers fire first.
        Hide();
        OfflineManager.Instance.AddDoubleMoney();
    }
}
