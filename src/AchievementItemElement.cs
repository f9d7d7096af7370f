/*
 * Shows one achievement as a list row and pays out its reward. Setup(a) stores the achievement,
 * and the row redraws from it on every later enable, so the values stay current when the panel
 * reopens. Progress and whether a claim is allowed come from
 * AchievementsManager.AchievementCompleted, where 1 or more means the current step is reached.
 * Claim pays, advances Level and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;
using TMPro;

public class AchievementItemElement : MonoBehaviour
{
    public Image RankImage;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI DescriptionText;
    public Button ClaimButton;
    public TextMeshProUGUI ClaimText;
    public TextMeshProUGUI PrizeText;

    public EnergyBar PercentDoneBar;

    public Image New;

    private Achievement _a;

    void OnEnable()
    {
        if (_a != null)
        {
            Setup();
        }
    }

    public void Setup(Achievement a)
    {
        _a = a;

        Setup();
    }

    void Setup()
    {
        // Level 3 is the final state because the three steps are used up, so the row shows a
        // finished message and disables the button; RankSprites needs at least four entries for
        // this index.
        if (_a.Level >= 3)
        {
            RankImage.sprite = AchievementsManager.Instance.RankSprites[_a.Level];
            NameText.text = _a.Name;
            DescriptionText.text = "Well done!";
            ClaimButton.interactable = false;
            ClaimText.text = "Good";
            PrizeText.text = "job!";
            PercentDoneBar.gameObject.SetActive(false);
            New.enabled = false;
        }
        else
        {
            RankImage.sprite = AchievementsManager.Instance.RankSprites[_a.Level];
            NameText.text = _a.Name;
            DescriptionText.text = _a.CurrentDescription;
            ClaimButton.interactable = AchievementsManager.Instance.AchievementCompleted(_a) >= 1;
            ClaimText.text = AchievementsManager.Instance.AchievementCompleted(_a) >= 1 ? "Claim" : "Reward";
            New.enabled = AchievementsManager.Instance.AchievementCompleted(_a) >= 1;
            // The prize scales with current income: a Prizes entry of 100 at 5 money per second
            // shows 500.
            PrizeText.text = NumbersTools.Format(_a.Prizes[_a.Level]*MoneyManager.Instance.MoneyPerSec);
            PercentDoneBar.SetValueF(AchievementsManager.Instance.AchievementCompleted(_a));
        }
    }

    public void Claim()
    {
        // Rechecks the conditions the button uses, so a claim below target or after the last level
        // pays nothing.
        if (AchievementsManager.Instance.AchievementCompleted(_a) < 1 || _a.Level >= 3)
        {
            return;
        }
        
        MoneyManager.Instance.AddMoney(_a.Prizes[_a.Level]*MoneyManager.Instance.MoneyPerSec);
		
        Debug.Log("ADdDING MONEY: " + (_a.Prizes[_a.Level] * MoneyManager.Instance.MoneyPerSec));

        // Level rises only after paying, because the prize is read at the old level; Setup then
        // shows the next step, and the sound matches the level just reached.
        _a.Level++;
        Setup();

		switch (_a.Level)
		{
			case 1:
				SfxManager.Instance.Milestone1.Play();
				break;
			case 2:
				SfxManager.Instance.Milestone2.Play();
				break;
			case 3:
				SfxManager.Instance.Milestone3.Play();
				break;
		}
    }
}
