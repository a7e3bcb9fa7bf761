/*
 * Lets the player choose high, mid or low zombie detail with three toggles and commits the choice
 * on confirm. Start seeds the pending choice from the game controller's current quality and ticks
 * the matching toggle. Toggle clicks change only the pending value, and the OK button writes it
 * back to the controller.
 */
using MeltaNix;
using UnityEngine;

public class QualitySettingPanel : MonoBehaviour
{
	public UILabel txtAmount;

	public UILabel txtZombieType;

	public UIToggle cbHighPoly;

	public UIToggle cbMidPoly;

	public UIToggle cbLowPoly;

	private ZombieQuality nextQuality;

	public void Hide()
	{
	}

	public void Init()
	{
	}

	/// <summary>
	/// Dispatches on the name of the object under the UI camera; with nothing hovered the click is
	/// ignored.
	/// </summary>
	private void OnClick()
	{
		if (!(UICamera.hoveredObject != null))
		{
			return;
		}
		string name = UICamera.hoveredObject.name;
		switch (name)
		{
		case "HighPoly":
			SetQualityHigh();
			break;
		case "MidPoly":
			SetQualityMid();
			break;
		case "LowPoly":
			SetQualityLow();
			break;
		case "BtnOK":
			SingletonMono<MainUIManager>.instance.Hide<GUISpawnZombieController>(SingletonMono<MainUIManager>.instance.guiSpawnZombieController);
			// Confirming an unchanged quality shows the main UI and resumes play; a changed one is
			// only stored on the controller, without showing the main UI or switching state here.
			if (nextQuality == SingletonMono<GameController>.instance.zombieQuality)
			{
				SingletonMono<MainUIManager>.instance.Show<MainUIController>(SingletonMono<MainUIManager>.instance.mainUIController);
				SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_ACTION_PHRASE);
			}
			else
			{
				SingletonMono<GameController>.instance.zombieQuality = nextQuality;
			}
			break;
		}
	}

	/// <summary>
	/// Each setter checks exactly one toggle and clears the other two, so the three behave as a
	/// radio group.
	/// </summary>
	private void SetQualityHigh()
	{
		cbHighPoly.isChecked = true;
		cbMidPoly.isChecked = false;
		cbLowPoly.isChecked = false;
		nextQuality = ZombieQuality.High;
	}

	private void SetQualityLow()
	{
		cbHighPoly.isChecked = false;
		cbMidPoly.isChecked = false;
		cbLowPoly.isChecked = true;
		nextQuality = ZombieQuality.Low;
	}

	private void SetQualityMid()
	{
		cbHighPoly.isChecked = false;
		cbMidPoly.isChecked = true;
		cbLowPoly.isChecked = false;
		nextQuality = ZombieQuality.Mid;
	}

	public void Show()
	{
	}

	private void Start()
	{
		nextQuality = SingletonMono<GameController>.instance.zombieQuality;
		if (SingletonMono<GameController>.instance.zombieQuality == ZombieQuality.High)
		{
			SetQualityHigh();
		}
		else if (SingletonMono<GameController>.instance.zombieQuality == ZombieQuality.Mid)
		{
			SetQualityMid();
		}
		else if (SingletonMono<GameController>.instance.zombieQuality == ZombieQuality.Low)
		{
			SetQualityLow();
		}
	}
}
