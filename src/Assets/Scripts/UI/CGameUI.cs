/*
 * Runs the in-game HUD. Start picks the music, layout, play speed and wave background from the
 * shared CCommon state. It then builds one unit button per CCommon.unitList entry and one artifact
 * slot per CDataBase.artifact entry, and schedules UpdateUI every 0.05 seconds. UpdateUI re-reads
 * currencies, upgrades, skills and artifacts, recomputes the badge flags and the artifact price,
 * and shows or hides the gem-priced helper buttons. The On... handlers spend gold or gems in
 * CCommon and save. They pass pause, mode changes, retries and game over to the ModeControl object
 * or CGameMode.instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CGameUI : MonoBehaviour
{
	public GameObject	pausePanel;

	public UILabel		curWave;
	public UISprite		waveBg;
	public UILabel		gameTimeLabel;
	public UISlider		timeAtkGauge;
	public UILabel		timeAtkGaugeTxt;

	public UILabel		curTicket;
	public UILabel		curGold;
	public UILabel		curMeat;
	public UILabel		maxMeat;
	public UISlider		meatCoolTimeGauge;

	public GameObject	unitSlotPrefab;
	public GameObject	unitUiGrid;

	public UIPanel		shopScrollPanel;

	/// <summary>
	/// UpdateUI indexes this array with every index of CCommon.upgrade, in enumUpgrade order, so it
	/// needs at least that many slots.
	/// </summary>
	public GameObject[]	upgBtnListSlot = new GameObject[5];
	/// <summary>
	/// UpdateUI indexes this array with every index of CCommon.skill, so it needs at least as many
	/// slots as there are skills.
	/// </summary>
	public GameObject[]	skillBtnListSlot = new GameObject[3];

	/// <summary>
	/// Filled in Start in CCommon.unitList order, so UpdateUI can pair slot i with unitList[i].
	/// </summary>
	List<GameObject>	unitSlotList		= new List<GameObject>();

	public GameObject	shopUiGrid;

	public GameObject	artifactItemPrefab;
	public GameObject	artifactUiGrid;

	public UILabel		artifactPrice;
	public UIButton		artifactBuyBtn;
	public UILabel		artifactOffSaleLeftTime;
	public GameObject	getArtifactBtn;

	public UIToggle		autoUseTicketBtn;

	/// <summary>
	/// Set by UpdateArtifactList to 10 gems plus 15 per owned artifact, then halved under
	/// artifact50Off. Both the buy button check and OnRandomArtifact's charge read it.
	/// </summary>
	int					artifactGemNeed;

	int					totalArtifactLevel;
	/// <summary>
	/// When true, UpdateArtifactList halves the artifact price with integer division.
	/// </summary>
	bool				artifact50Off;
	CArtifactData		recentArtifact;	

	/// <summary>
	/// Holds one item per CDataBase.artifact entry, in database order, so UpdateArtifactList can
	/// address slot i by database index i.
	/// </summary>
	List<CArtifactItem>	artifactList = new List<CArtifactItem>();

	public UIToggle		shopBtn;
	public GameObject	pauseUI;

	public GameObject	helpCreateUnit;
	public GameObject	helpUpgUnit;

	public UILabel		helpCreateUnitTxt;
	public UILabel		helpUpgUnitTxt;

	public GameObject	unitNewSpr;
	public GameObject	upgNewSpr;
	public GameObject	artifactNewSpr;
	public GameObject	skillNewSpr;
	public GameObject	shopNewSpr;

	Sprite[]			heroSprSheet;
	Sprite[]			artifactIconSheet;

	Vector2				screenSize;

	public GameObject	buyFoodBtn;
	public GameObject	resetSkillCoolBtn;

	public GameObject	speedDefaultBtn;
	public GameObject	speedDoubleBtn;

	/// <summary>
	/// UpdateUI copies six entries of CCommon.iapInfoPrice into these labels, so both need six
	/// entries.
	/// </summary>
	public UILabel[]	iapPrice = new UILabel[6];

	//======================================================================

	public GameObject	eftGetArtifact;

	public GameObject	popNextWnd;
	public UILabel		popClearMsg;
	/// <summary>
	/// SetActivePopNextWnd shows starAni[getStar - 1], so getStar must be 1 to 3.
	/// </summary>
	public GameObject[]	starAni = new GameObject[3];

	
	public GameObject 	rewardAni;		// reward animation

	public GameObject	NextBtn;
	public GameObject	rewardTxt;

	/// <summary>
	/// These are the three chest buttons of the wave-clear popup. OnChestBtn places the reward
	/// animation under whichever one is hovered.
	/// </summary>
	public GameObject[] rewardBtn = new GameObject[3];
	public GameObject	rewardPopGem;
	public GameObject	rewardPopCoin;
	public UILabel		rewardPopTxt;


	//======================================================================

	void Start()
	{
		// The screen size is captured once, when the HUD starts.
		screenSize = new Vector2(Screen.width, Screen.height);

		// ** update BGM Sound **
		if(CCommon.isDungeonMode)
		{
			// The dungeon check comes first, so the challenge track only plays outside dungeons.
			gameObject.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("Sound/bgm_dungeon");
		}
		else if(CCommon.difficulty == enumDifficulty.challenge)
		{
			gameObject.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("Sound/bgm_game_challange");
		} 
		else
		{
			gameObject.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("Sound/bgm_game");
		}

		// Play restarts the source with whichever clip the branches above assigned.
		gameObject.GetComponent<AudioSource>().Play();

		// With isFree set, the clear popup shifts right and the pause panel is centred. Otherwise
		// the popup is centred and the pause panel sits to the left.
		if (CCommon.isFree)
		{
			popNextWnd.transform.localPosition = new Vector2(360, -300);
			pausePanel.transform.localPosition = new Vector2(   0, 20);
		}
		else
		{
			popNextWnd.transform.localPosition = new Vector2(  0, -300);
			pausePanel.transform.localPosition = new Vector2(-320, 20);
		}

		if (CCommon.isDoubleSpeed)
		{
			// Double speed is a time scale of 1.6, the same value OnSpeedBtn uses. Only the button
			// matching the current speed stays visible.
			Time.timeScale = 1.6f;
			speedDefaultBtn.SetActive(false);
			speedDoubleBtn.SetActive(true);
		}
		else
		{
			Time.timeScale = 1.0f;
			speedDefaultBtn.SetActive(true);
			speedDoubleBtn.SetActive(false);
		}

		if (CCommon.isDungeonMode)
		{
			// Difficulty challenge has no branch here, so its wave background keeps the sprite set
			// in the scene.
			waveBg.spriteName			= "wnd_BG_3";
		}
		else
		{
			if (CCommon.difficulty == enumDifficulty.easy)
			{
				waveBg.spriteName		= "wnd_BG_4";
			}
			if (CCommon.difficulty == enumDifficulty.normal)
			{
				waveBg.spriteName		= "wnd_BG_1";
			}
			if (CCommon.difficulty == enumDifficulty.hard)
			{
				waveBg.spriteName		= "wnd_BG_2";
			}
		}

		// The time-attack gauge appears only in non-dungeon challenge play. UpdateGameTime fills
		// it there.
		timeAtkGauge.gameObject.SetActive(false);

		if (!CCommon.isDungeonMode && CCommon.difficulty == enumDifficulty.challenge)
		{
			timeAtkGauge.gameObject.SetActive(true);
		}

		// All badges start hidden until the first UpdateUI pass decides them.
		ShowHideNewUnit(false);
		ShowHideNewUpg(false);
		ShowHideNewSkill(false);
		ShowHideNewArtifact(false);
		ShowHideNewShop(false);

		heroSprSheet = Resources.LoadAll<Sprite>("player_icon");

		for (int i = 0; i < CCommon.unitList.Count; i++)
		{
			GameObject newBtn = (GameObject)Instantiate(unitSlotPrefab);

			newBtn.transform.parent			= unitUiGrid.transform;
			newBtn.transform.localPosition	= new Vector3(0, 0, 0);
			newBtn.transform.localScale		= new Vector3(1, 1, 1);

			var unitBtnScript = (CUnitBtn)newBtn.GetComponent(typeof(CUnitBtn));
			if (unitBtnScript)
			{
				// mapIndex has eight identity entries, so unitList may hold at most eight units.
				// The player_icon sheet needs at least that many sprites.
				int[] mapIndex = new int[]{0,1,2,3,4,5,6,7};

				unitBtnScript.SetData(heroSprSheet[mapIndex[i]],
									  CCommon.unitList[i].level,
									  CCommon.unitList[i].food,
									  CCommon.unitList[i].damage,
									  CCommon.unitList[i].defense,
									  CCommon.unitList[i].price,
									  i);

			}

			unitSlotList.Add(newBtn);

			// Reposition runs after each new button so the grid lays out the buttons added so far.
			unitUiGrid.GetComponent<UIGrid>().Reposition();

			if (i == 0)
			{
				// The two help pointers are reparented under the first unit button so they move
				// with it.
				helpCreateUnit.transform.parent = newBtn.transform;
				helpUpgUnit.transform.parent = newBtn.transform;
			}
		}

		artifactIconSheet = Resources.LoadAll<Sprite>("artifact_icon");
		// The icon sheet must be loaded before this call, because UpdateArtifactList reads
		// artifactIconSheet.
		MakeArtifactList();

		for (int i = 0; i < upgBtnListSlot.Length; i++)
		{
			CUpgradeBtn script = upgBtnListSlot[i].GetComponent<CUpgradeBtn>();

			if (script)
			{
				// The 1,1 placeholder is overwritten by UpdateData on the first UpdateUI pass.
				script.SetData(1, 1);
			}
		}

		ShowHideHelpCreateUnit();
		ShowHideUpgCreateUnit();

		buyFoodBtn.SetActive(false);
		resetSkillCoolBtn.SetActive(false);

		// The repeating call refreshes 20 times per second. The direct call fills every label
		// within Start itself.
		InvokeRepeating("UpdateUI", 0.0f, 0.05f);
		UpdateUI();
	}

	//======================================================================

	public void SetEnableGetArtifactBtn(bool _flag)
	{
		getArtifactBtn.GetComponent<UIButton>().isEnabled = _flag;
	}

	void UpdateUI()
	{
		// Flags 0 to 3 are cleared on every pass. In this method only the upgrade loop sets flag 1
		// and the artifact check sets flag 2, while flag 4 is read below without being reset here.
		CCommon.availableFlag[0] = false;
		CCommon.availableFlag[1] = false;
		CCommon.availableFlag[2] = false;
		CCommon.availableFlag[3] = false;

		// "#,##0" groups thousands, so 1234567 shows as "1,234,567" with the culture's separator.
		curTicket.text = CCommon.curGem.ToString("#,##0");

		curGold.text = CCommon.curGold.ToString("#,##0");

		curMeat.text = CCommon.curMeat.ToString("#,##0");

		maxMeat.text = CCommon.maxMeat.ToString("#,##0");

		string waveStr = "WAVE";

		if (CCommon.isDungeonMode)
		{
			// Dungeon mode uses text 134 at font 18 with no outline, placed higher. The other
			// modes use font 26 with a white outline.
			waveStr = CDataBase.getText(134);	// DUNGEON

			curWave.text = waveStr + CCommon.curStage;

			curWave.fontSize		= 18;
			curWave.effectStyle		= UILabel.Effect.None;

			curWave.gameObject.transform.localPosition = new Vector2(0, 26);
		}
		else 
		{
			if (CCommon.difficulty == enumDifficulty.challenge)
			{
				waveStr = CDataBase.getText(123);	// CHAL

				curWave.gameObject.transform.localPosition = new Vector2(0, 10);
			}
			else
			{
				waveStr = CDataBase.getText(133);	// WAVE
				curWave.gameObject.transform.localPosition = new Vector2(0, 22);
			}

			curWave.text = waveStr + CCommon.curStage;


			curWave.fontSize = 26;
			curWave.effectStyle = UILabel.Effect.Outline8;
			curWave.effectDistance = new Vector2(2, 2);
			curWave.effectColor = new Color(1f, 1f, 1f, 1f);
		}

		for (int i = 0; i < unitSlotList.Count; i++)
		{
			CUnitBtn script = (CUnitBtn)unitSlotList[i].GetComponent(typeof(CUnitBtn));
			if (script)
			{
				script.UpdateData(CCommon.unitList[i].level,
								  CCommon.unitList[i].food,
								  CCommon.unitList[i].damage,
								  CCommon.unitList[i].defense,
								  CCommon.unitList[i].price);
			}
		}

		for (int i = 0; i < CCommon.upgrade.Length; i++)
		{
			// Index i doubles as the enumUpgrade value, so the switch below matches each slot to
			// its upgrade kind.
			CUpgradeBtn script = upgBtnListSlot[i].GetComponent<CUpgradeBtn>();

			script.UpdateData(CCommon.upgrade[i].level, 
							  CCommon.upgrade[i].price);

			switch (i)
			{
			case (int)enumUpgrade.foodGrow:
				// foodGrow shows -0.1 s per level, so level 3 reads "-0.3 Sec.".
				script.SetValueTxt((-0.1f * CCommon.upgrade[i].level).ToString("N1") + " Sec.");
				break;
			case (int)enumUpgrade.foodMax:
				script.SetValueTxt("+" + CCommon.upgrade[i].level);
				break;
			case (int)enumUpgrade.goldGet:
				// goldGet shows 10% per level, so level 4 reads "+40%".
				script.SetValueTxt("+" + (10 * CCommon.upgrade[i].level ) + "%");
				break;
			case (int)enumUpgrade.baseUp:
				// baseUp shows 100 + 1000 × level, so level 2 reads "2100".
				script.SetValueTxt((100 + 100 * (CCommon.upgrade[i].level * 10)).ToString());
				break;
			case (int)enumUpgrade.bowTower:
				// bowTower shows 5 + 50 × level, so level 2 reads "105".
				script.SetValueTxt((5 + 5 * (CCommon.upgrade[i].level * 10)).ToString());
				break;
			default:
				break;
			}

			// A maxed upgrade shows its max state and never raises the upgrade badge. An unmaxed
			// one raises it when current gold covers its price.
			if (CCommon.upgrade[i].level >= CCommon.upgrade[i].maxLevel)
			{
				script.CheckMaxLv();
			}
			else
			{
				if (CCommon.curGold >= CCommon.upgrade[i].price)
				{
					CCommon.availableFlag[1] = true;
				}
			}
		}

		for (int i = 0; i < CCommon.skill.Length; i++)
		{
			CSkillBtn script = skillBtnListSlot[i].GetComponent<CSkillBtn>();

			script.UpdateData(CCommon.skill[i].level, 
							  CCommon.skill[i].value, 
							  CCommon.skill[i].coolTime,
							  CCommon.skill[i].coolTimeMax,
							  CCommon.skill[i].levelCost);
		}

		// A full meat store pins the gauge at 1. Otherwise the gauge shows 1 minus the foodTime to
		// maxFoodTime ratio.
		if (CCommon.curMeat == CCommon.maxMeat)
		{
			UpdateMeatGauge(1.0f);
		}
		else
		{
			UpdateMeatGauge(1.0f - (CCommon.foodTime/CCommon.maxFoodTime));
		}

		UpdateGameTime(CCommon.gameTime);

		for (int i = 0; i < 6; i++)
		{
			iapPrice[i].text =CCommon.iapInfoPrice[i];
		}

		// This check uses the artifactGemNeed from the previous pass, or from Start on the first
		// pass, because UpdateArtifactList recomputes it below. The label turns red when gems fall
		// short. The button is disabled when every database artifact is owned, and flag 2 is
		// raised only when one is both affordable and still available.
		if (CCommon.curGem >= artifactGemNeed)
		{
			getArtifactBtn.transform.FindChild("Label").GetComponent<UILabel>().color
				= new Color(1f, 1f, 1f);
		
			if (CCommon.artifactList.Count == CDataBase.artifact.Count)
			{
				SetEnableGetArtifactBtn(false);
			}
			else
			{
				SetEnableGetArtifactBtn(true);

				CCommon.availableFlag[2] = true;
			}
		}
		else
		{
			SetEnableGetArtifactBtn(false);
			getArtifactBtn.transform.FindChild("Label").GetComponent<UILabel>().color
				= new Color(1f, 0f, 0f);
		}

		UpdateArtifactList();

		ShowHideNewUnit(CCommon.availableFlag[0]);
		ShowHideNewUpg(CCommon.availableFlag[1]);
		ShowHideNewArtifact(CCommon.availableFlag[2]);
		ShowHideNewSkill(CCommon.availableFlag[3]);
		ShowHideNewShop(CCommon.availableFlag[4]);

		// 음식재료 1개로 구매
		if (CCommon.curMeat < CCommon.maxMeat / 2  && CCommon.curGem >= 1)
		{
			// The buy-food button appears when meat is below half of max and at least one gem is
			// held, which matches OnBuyFoodBtn's one-gem cost.
			buyFoodBtn.SetActive(true);
		}
		else
		{
			buyFoodBtn.SetActive(false);
		}

		// The button is hidden first and shown only when gems cover OnResetSkillCoolBtn's cost of
		// 3 and at least one skill is still cooling.
		resetSkillCoolBtn.SetActive(false);

		// 스킬 티켓 쿨 제거 버튼 활성화
		if (CCommon.curGem >= 3)
		{
			for (int i = 0; i < CCommon.skill.Length; i++)
			{
				if (CCommon.skill[i].coolTime > 0)
				{
					resetSkillCoolBtn.SetActive(true);
					break;
				}
			}
		}

		// The artifact buy button goes back to its normal sprite and empty timer on every pass.
		SetEnableOffSaleArtifactBuyBtn(false);

	}
	//======================================================================

	void Update()
	{
		// The pause overlay follows CCommon.isPaused every frame, whoever changed it.
		if (CCommon.isPaused)
		{
			pauseUI.SetActive(true);
		}
		else
		{
			pauseUI.SetActive(false);
		}

		// Escape toggles the pause through a "Pause" message to ModeControl. If no ModeControl
		// object is found, nothing happens.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GameObject modeControl = GameObject.Find("ModeControl");
			if (modeControl != null)
			{
				modeControl.SendMessage("Pause", !CCommon.isPaused);
			}
		}
	}

	public void ShowHideNewUnit(bool _flag)
	{
		unitNewSpr.SetActive(_flag);
	}

	public void ShowHideNewUpg(bool _flag)
	{
		upgNewSpr.SetActive(_flag);
	}

	public void ShowHideNewArtifact(bool _flag)
	{
		artifactNewSpr.SetActive(_flag);
	}

	public void ShowHideNewSkill(bool _flag)
	{
		skillNewSpr.SetActive(_flag);
	}

	public void ShowHideNewShop(bool _flag)
	{
		shopNewSpr.SetActive(_flag);
	}

	public void ShowHideHelpCreateUnit()
	{
		// A helpFlag value of exactly 1 shows the hint, and any other value hides it.
		if (CCommon.helpFlag[0] == 1)
		{
			helpCreateUnit.SetActive(true);
		}
		else
		{
			helpCreateUnit.SetActive(false);
		}

		helpCreateUnitTxt.text = CDataBase.getText(117);	// 병사를 생성하세요. 자동으로 전투를 벌입니다.
	}

	public void ShowHideUpgCreateUnit()
	{
		if (CCommon.helpFlag[1] == 1)
		{
			helpUpgUnit.SetActive(true);
		}
		else
		{
			helpUpgUnit.SetActive(false);
		}

		helpUpgUnitTxt.text = CDataBase.getText(118);		// 탭해서 병사를 업그레이드!
	}

	/// <summary>
	/// Each call appends another slot per database artifact, so this runs once, from Start.
	/// </summary>
	void MakeArtifactList()
	{
		for (int i = 0; i < CDataBase.artifact.Count; i++)
		{
			AddArtifactListSlot();
		}
		UpdateArtifactList();

	}

	public void RefreshBottomUI()
	{
		UIToggle[] toggles = new UIToggle[]
		{
		transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_unit").GetComponent<UIToggle>(),
		transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_upgrade").GetComponent<UIToggle>(),
		transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_shop").GetComponent<UIToggle>(),
		transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_artifact").GetComponent<UIToggle>(),
		transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_skill").GetComponent<UIToggle>(),
		};

		// The active toggle of group 1 is read before the loop, because clearing all five toggles
		// would lose which one was on.
		UIToggle active = UIToggle.GetActiveToggle(1);
		Debug.Log(active.name);

		for (int i = 0; i < toggles.Length; i++)
		{
			toggles[i].value = false;
		}

		active.value = true;
	}

	/// <summary>
	/// Each database artifact is matched to the player's copy by id. An unowned one shows level 0
	/// and "+ 0". An owned one shows value × level to two decimals, so value 0.5 at level 3 reads
	/// "+ 1.50" followed by the unit.
	/// </summary>
	void UpdateArtifactList()
	{
		for (int i = 0; i < CDataBase.artifact.Count; i++)
		{
			CArtifactData item = CDataBase.artifact[i];
			CArtifact artifact = CCommon.GetArtifactByID(item.id);

			if (artifact == null)
			{
				artifactList[i].SetArtifactData(artifactIconSheet[item.iconIdx],
												  CDataBase.getText(item.nameTextCode),
												  CDataBase.getText(item.descTextCode),
												  "+ " + 0 + " " + item.unit,
												  0,
												  item.maxLevel,
												  i,
												  0);
			}
			else
			{
				artifactList[i].SetArtifactData(artifactIconSheet[item.iconIdx],
												  CDataBase.getText(item.nameTextCode),
												  CDataBase.getText(item.descTextCode),
												  "+ " + (item.value * artifact.level).ToString("N2") + " " + item.unit,
												  artifact.level,
												  item.maxLevel,
												  i,
												  0);
			}
		}
		// The price is 10 plus 15 per owned artifact. With three owned it is 55, and with the sale
		// it is 55 / 2 = 27 in integer division.
		artifactGemNeed = 10;

		for (int i = 0; i < CCommon.artifactList.Count; i++)
		{
			artifactGemNeed += 15;
		}

		if (artifact50Off)
		{
			artifactGemNeed /= 2;
		}

		artifactPrice.text = artifactGemNeed.ToString();
	}

	public void AddArtifactListSlot()
	{
		GameObject newSlot = (GameObject)Instantiate(artifactItemPrefab);

		// Setting parent keeps the world transform, so local position and scale are reset to let
		// the grid place the slot.
		newSlot.transform.parent		= artifactUiGrid.transform;
		newSlot.transform.localPosition = new Vector3(0, 0, 0);
		newSlot.transform.localScale	= new Vector3(1, 1, 1);

		var script = (CArtifactItem)newSlot.GetComponent(typeof(CArtifactItem));
		
		artifactList.Add(script);

		artifactUiGrid.GetComponent<UIGrid>().Reposition();
	}

	public void UpdateGameTime(float _time)
	{
		if (CCommon.isDungeonMode)
		{
			// Dungeon mode shows the dungeon score in gold with a black outline instead of a
			// clock.
			gameTimeLabel.text = CCommon.dungeonScore.ToString("#,##0");

			gameTimeLabel.fontSize = 36;
			gameTimeLabel.color = new Color(1f, 0.8f, 0f);
			gameTimeLabel.effectStyle		= UILabel.Effect.Outline8;
			gameTimeLabel.effectDistance	= new Vector2(2, 2);
			gameTimeLabel.effectColor		= new Color(0f, 0f, 0f, 1f);
		}
		else
		{
			// The cast applies before the division, so 125.7 s gives 2 minutes and 5 seconds,
			// shown as "02:05".
			int min = (int)_time / 60;
			int second = (int)_time % 60;

			gameTimeLabel.text = min.ToString("D2") + ":" + second.ToString("D2");

			gameTimeLabel.fontSize = 18;
			gameTimeLabel.color = new Color(0f, 0f, 0f);
			gameTimeLabel.effectStyle		= UILabel.Effect.None;

			if (CCommon.difficulty == enumDifficulty.challenge)
			{
				gameTimeLabel.text = string.Empty;

				// Challenge mode hides the clock and counts down from 180 s. At 125.7 s the gauge
				// text reads "00:54" and the gauge holds 54.3 / 180 ≈ 0.30.
				_time = 180f - _time;
				min = (int)_time / 60;
				second = (int)_time % 60;

				timeAtkGaugeTxt.text = min.ToString("D2") + ":" + second.ToString("D2");

				timeAtkGauge.value = _time/180f;
			}
		}

	}

	public void UpdateMeatGauge(float _value)
	{
		meatCoolTimeGauge.value = _value;
	}

	public void SetEnableOffSaleArtifactBuyBtn(bool _flag, string _leftTime = "")
	{
		// The sale look shows the 50%-off sprite and the supplied time text. Otherwise the normal
		// sprite shows with the text cleared.
		if (_flag)
		{
			artifactBuyBtn.normalSprite = "get_random_artifact_50off";
			artifactOffSaleLeftTime.text = _leftTime;
		}
		else 
		{
			artifactBuyBtn.normalSprite = "get_random_artifact";
			artifactOffSaleLeftTime.text = string.Empty;
		}

	}

	public void SetActivePopNextWnd(bool _flag, int _wave, int getStar)
	{
		// debug
		Debug.Log("pop next wave wnd");

		// Deactivating first makes the activation below re-enable the window even when it is
		// already open.
		popNextWnd.SetActive(false);

		popNextWnd.SetActive(_flag);

		if (_flag)
		{
			popClearMsg.text =  _wave + CDataBase.getText(42);	// Wave를 클리어하였습니다.
		}

		// This resets the popup to the chest-choice state: Next hidden, reward text shown, reward
		// animation hidden, and all three chest buttons shown.
		NextBtn.SetActive(false);
		rewardTxt.SetActive(true);
		rewardAni.SetActive(false);
		
		for (int i = 0; i < 3; i++)
		{
			starAni[i].SetActive(false);
		}

		// Only the star animation for the earned count stays on, so getStar must be 1 to 3.
		starAni[getStar - 1].SetActive(true);

		for (int i = 0; i < 3; i++)
		{
			rewardBtn[i].SetActive(true);
		}		
	}

	void gameover()
	{
		CGameMode.instance.GameOver();
	}

	/// <summary>
	/// Runs 4.2 s after a chest pick. The Next container always appears, but its ButtonNext child
	/// shows only while curStage is at most 120.
	/// </summary>
	void ActiveNextBtn()
	{
		NextBtn.SetActive(true);
		NextBtn.transform.FindChild("ButtonNext").gameObject.SetActive(false);
		if (CCommon.curStage <= 120)
		{
			NextBtn.transform.FindChild("ButtonNext").gameObject.SetActive(true);
		}
	}

	void InActiveRewardTxt()
	{
		rewardTxt.SetActive(false);
	}
	
	/// <summary>
	/// Only "gem" and "gold" switch the icons, and any other string leaves them as they were. The
	/// quantity is formatted with thousands grouping.
	/// </summary>
	public void SetReward(string _reward, decimal qnt)
	{
		// debug
		Debug.Log("reward Setting");

		// toggle on
		if (_reward == "gem")
		{
			rewardPopCoin.SetActive(false);
			rewardPopGem.SetActive(true);
		}

		if (_reward == "gold")
		{
			rewardPopCoin.SetActive(true);
			rewardPopGem.SetActive(false);
		}
		
		// set quentity
		rewardPopTxt.text = qnt.ToString("#,##0");
	}

	public void OnTopShopBtn()
	{
		// (shop wnd) on
		shopBtn.value = true;
	}

	public void OnPopNextWaveBtn()
	{
		// debug
		Debug.Log("on pop next wave btn");

		// next wave
		CGameMode.instance.SetEndWave();
	}

	public void OnPopRetryBtn()
	{
		// debug
		Debug.Log("On Pop Retry Btn");

		// game retry
		OnRetryBtn();
	}

	public void OnPopHomeBtn()
	{
		// debug
		Debug.Log("On Pop Home Btn");

		// goto home
		OnHomeBtn();
	}

	public void OnChestBtn()
	{
		// random reward
		int rewardRoll = UnityEngine.Random.Range(0,10);

		switch (rewardRoll)
		{
		case 0:
			SetReward("gem", CCommon.curStage / 10 + 1);
			CCommon.curGem += CCommon.curStage / 10 + 1;
			break;

		case 1:
		case 2:
		case 3:
			SetReward("gold", CCommon.goldDrop * 100);
			CCommon.curGold += CCommon.goldDrop * 100;
			break;

		default:
			SetReward("gold", CCommon.goldDrop * 10);
			CCommon.curGold += CCommon.goldDrop * 10;
			break;
		}

		// save
		CCommon.Save();

		// reward Ani
		// set position
		float pos = 0;
		
		// The animation goes under the hovered chest. If none of the three is hovered, pos stays
		// 0, the middle one.
		if (UICamera.hoveredObject == rewardBtn[0])
		{
			pos = -170;
		}
		if (UICamera.hoveredObject == rewardBtn[1])
		{
			pos = 0;
		}
		if (UICamera.hoveredObject == rewardBtn[2])
		{
			pos = 170;
		}

		// invisible button
		for (int i = 0; i < 3; i++)
		{
			// All chests are hidden after one pick, so only one reward is granted per popup.
			rewardBtn[i].SetActive(false);
		}

		rewardAni.transform.localPosition = new Vector2 (pos, -110);

		// on pop reward ani
		rewardAni.SetActive(true);

		// delay 4.2 sec
		if (CCommon.curStage == 120)
		{
			Invoke("gameover", 4.2f);
		}
		else
		{
			Invoke("ActiveNextBtn", 4.2f);
			Invoke("InActiveRewardTxt", 4.2f);
		}		
	}
//======================================================================
	public void OnPauseBtn()
	{
		// This button only ever pauses, unlike Escape, which toggles.
		GameObject modeControl = GameObject.Find("ModeControl");
		if (modeControl != null)
		{
			modeControl.SendMessage("Pause", true);
		}
	}

	public void OnHomeBtn()
	{
		// The game is unpaused before the mode switch. Dungeon play returns to DungeonLobbyMode
		// and other play to MiniMapMode.
		pauseUI.SetActive(false);

		GameObject modeControl = GameObject.Find("ModeControl");
		if (modeControl != null)
		{
			modeControl.SendMessage("Pause", false);

			if (CCommon.isDungeonMode)
			{
				modeControl.SendMessage("Set", "DungeonLobbyMode");
			}
			else
			{
				modeControl.SendMessage("Set", "MiniMapMode");
			}

		}

		// The ad count call runs even when no ModeControl was found.
		CADManager.instance.ShowCount(3);
	}

	public void OnRetryBtn()
	{
		// debug
		Debug.Log("On Pause Retry Btn");

		pauseUI.SetActive(false);

		GameObject modeControl = GameObject.Find("ModeControl");
		if (modeControl != null)
		{
			modeControl.SendMessage("Pause", false);
		}

		// Retry
		CCommon.curStage--;
		// curStage is lowered by one before CGameMode.instance.Retry runs.
		CGameMode.instance.Retry();
	}

	public void OnResumeBtn()
	{
		pauseUI.SetActive(false);

		GameObject modeControl = GameObject.Find("ModeControl");
		if (modeControl != null)
		{
			modeControl.SendMessage("Pause", false);
		}
	}
//======================================================================

	public void OnBuyFoodBtn()
	{
		// One gem refills meat to its maximum, whatever the current amount.
		if (CCommon.curGem <= 0)
		{
			return;
		}

		CCommon.curGem--;

		CCommon.curMeat = CCommon.maxMeat;

		CCommon.Save();
	}

	public void OnResetSkillCoolBtn()
	{
		// debug
		Debug.Log("Reset Skill Cool");

		// check cost
		if (CCommon.curGem < 3)
		{
			return;
		}

		// cost
		CCommon.curGem -= 3;

		// reset skills
		for (int i = 0; i < CCommon.skill.Length; i++)
		{
			// Every skill's cooldown is cleared at once for the flat 3 gems.
			CCommon.skill[i].coolTime = 0;
		}

		// save
		CCommon.Save();
	}

	/// <summary>
	/// The old flag picks the new time scale before the flag flips. Start reads the same flag, so
	/// the chosen speed carries over when the HUD starts again.
	/// </summary>
	public void OnSpeedBtn()
	{
		if (CCommon.isDoubleSpeed)
		{
			Time.timeScale = 1.0f;
			speedDefaultBtn.SetActive(true);
			speedDoubleBtn.SetActive(false);
		}
		else
		{
			Time.timeScale = 1.6f;
			speedDefaultBtn.SetActive(false);
			speedDoubleBtn.SetActive(true);
		}

		CCommon.isDoubleSpeed = !CCommon.isDoubleSpeed;
	}

	public void OnHelpBtn()
	{
		// debug
		Debug.Log("helpWnd");

		// The game is paused before the help window opens.
		GameObject modeControl = GameObject.Find("ModeControl");
		if (modeControl != null)
		{
			modeControl.SendMessage("Pause", true);
		}

		GameObject newWindow;

		// Korean language settings load the Korean help prefab, and all others load the English
		// one.
		if (CCommon.language == enumLanguage.korean)
		{
			newWindow = (GameObject)Instantiate(Resources.Load("UI/Prefabs/HelpUI_Ko"));
		} else {
			newWindow = (GameObject)Instantiate(Resources.Load("UI/Prefabs/HelpUI_En"));
		}

		// The window is parented to this HUD and its local transform reset, so it opens centred at
		// normal scale.
		newWindow.transform.parent			= gameObject.transform;
		newWindow.transform.localPosition	= new Vector3(0, 0, 0);
		newWindow.transform.localScale		= new Vector3(1, 1, 1);
	}

	void UpgradeLevelUp(enumUpgrade upgType)
	{
		// Nothing happens unless gold covers the price and the level is below its max. The price
		// read here is the one charged, before the level rises.
		if (CCommon.curGold >= CCommon.upgrade[(int)upgType].price && CCommon.upgrade[(int)upgType].level < CCommon.upgrade[(int)upgType].maxLevel)
		{
			CCommon.curGold -= CCommon.upgrade[(int)upgType].price;
			CCommon.upgrade[(int)upgType].level++;

			CCommon.Calc();
			CCommon.Save();

			CGameMode.instance.CalcBaseAndTower();
		}
	}

	public void OnUpgradeMaxFoodBtn()
	{
		Debug.Log("OnUpgradeMaxFoodBtn");
		UpgradeLevelUp(enumUpgrade.foodMax);
	}

	public void OnUpgradeFoodSpeedBtn()
	{
		Debug.Log("OnUpgradeFoodSpeedBtn");
		UpgradeLevelUp(enumUpgrade.foodGrow);
	}

	public void OnUpgradeGainGoldBtn()
	{
		Debug.Log("OnUpgradeGainGoldBtn");
		UpgradeLevelUp(enumUpgrade.goldGet);
	}

	public void OnUpgradeBaseUpBtn()
	{
		Debug.Log("OnUpgradeGainGoldBtn");
		UpgradeLevelUp(enumUpgrade.baseUp);
	}       

	public void OnUpgradeBowTowerBtn()
	{
		Debug.Log("OnUpgradeGainGoldBtn");
		UpgradeLevelUp(enumUpgrade.bowTower);
	}

	

	public void OnRandomArtifact()
	{
		// Each loop pass draws a fresh artifact, so this first draw is replaced on the first pass.
		CArtifactData data = CDataBase.artifact[UnityEngine.Random.Range(0, CDataBase.artifact.Count)];

		int retryCount = 0;
		bool dirty = true;
		while (dirty)
		{
			retryCount++;
			// After 1000 draws that all hit owned artifacts, the method returns without charging
			// any gems.
			if (retryCount > 1000)
			{
				return;
			}

			dirty = false;

			data = CDataBase.artifact[UnityEngine.Random.Range(0, CDataBase.artifact.Count)];

			for (int j = 0; j < CCommon.artifactList.Count; j++)
			{
				if (data.id == CCommon.artifactList[j].id)
				{
					dirty = true;
					break;
				}
			}

			// An owned artifact triggers a redraw. An unowned one is added at level 1, and because
			// dirty stays false the loop ends.
			if (dirty) continue;

			var item = new CArtifact();
			item.id = data.id;
			item.level = 1;

			CCommon.artifactList.Add(item);
		}

		// The charge is the price from the last UpdateUI pass. UpdateUI disables the buy button
		// when gems fall short of it.
		CCommon.curGem -= artifactGemNeed;
		CCommon.Save();

		GameObject eftObj = Instantiate(eftGetArtifact) as GameObject;
		eftObj.transform.parent			= GameObject.Find("UI Root/Camera").transform;
		eftObj.transform.localPosition	= new Vector3(0, 0, 0);
		eftObj.transform.localScale		= new Vector3(1, 1, 1);

		// The pickup effect sits under "UI Root/Camera" and is destroyed after 2.1 s.
		Destroy(eftObj, 2.1f);

		CEftGetArtifact script = eftObj.GetComponent<CEftGetArtifact>();
		script.SetArtifactData(CDataBase.getText(data.nameTextCode), artifactIconSheet[data.iconIdx]);

		// Refreshing the list shows the new artifact and raises the price by 15 for the next buy.
		UpdateArtifactList();

		CCommon.Calc();
	}

	public void OnBuyTicket10Btn()
	{
		// Ten gems cost 900,000 gold, and nothing happens below that amount.
		if (CCommon.curGold < 900000)
		{
			return;
		}

		CCommon.curGold -= 900000;

		CItemManager.instance.BuyGem(10);

		CCommon.Save();
		Debug.Log("Buy Ticket 10 Btn");
	}

	public void OnBuyGoldBtn()
	{
		// Gold costs 10 gems, and nothing happens below that amount.
		if (CCommon.curGem < 10)
		{
			return;
		}

		CCommon.curGem -= 10;

		CItemManager.instance.BuyGold();

		Debug.Log("Buy Gold Btn");
	}

	//============================================================

	public void OnIap_1_btn()
	{
		// debug
		Debug.Log("OnIap_1_btn");

		CIAPManager.Purchase(enumIAP.gem30);
		// In the Windows editor, 1000 gems are also added directly after the purchase call.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			CCommon.curGem += 1000;
		}
	}

	public void OnIap_2_btn()
	{
		// debug
		Debug.Log("OnIap_2_btn");

		CIAPManager.Purchase(enumIAP.gem60);
	}

	public void OnIap_3_btn()
	{
		// debug
		Debug.Log("OnIap_3_btn");

		CIAPManager.Purchase(enumIAP.gem140);
	}

	public void OnIap_4_btn()
	{
		// debug
		Debug.Log("OnIap_4_btn");

		CIAPManager.Purchase(enumIAP.gem480);
	}

	public void OnIap_5_btn()
	{
		// debug
		Debug.Log("OnIap_5_btn");

		CIAPManager.Purchase(enumIAP.gem900);
	}

	public void OnIap_6_btn()
	{
		// debug
		Debug.Log("OnIap_6_btn");

		// A Korean system language opens the appangAds content, and all other languages open the
		// tapjotAds content.
		if(Application.systemLanguage == SystemLanguage.Korean)
			Singleton<AdsManager>.Instance.appangAds.ShowContent();
		else
			Singleton<AdsManager>.Instance.tapjotAds.ShowContent();
	}
}
