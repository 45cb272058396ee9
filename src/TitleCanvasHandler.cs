/*
 * Drives the title screen. On Start it plays the start sound, initializes ads, refreshes the
 * mission and shop badges and begins Play Games sign-in; after that, button handlers open the
 * individual panels. The Escape key closes the first open panel in a fixed priority order, and
 * when no panel is open it raises the shared confirm box as a quit prompt. A static instance lets
 * other scripts reach the handler, and the shop flag set by updateShopAvailable decides which shop
 * tab ClickShop opens.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TitleCanvasHandler : MonoBehaviour
{
    public GameObject dailyRewardPanel;
    public GameObject optionPanel;
	public GameObject confirmBoxPanel;
    public GameObject shopPanel;
    public GameObject freecoinPanel;
    public GameObject missionPanel;
    public GameObject accountPanel;
	public GameObject modeSelectPanel;
	
	public Text txtTimeDue;
	
	public GameObject noticeImg;
	
	public Text txtMissionAvailable;
    public GameObject missionNoticeImg;
	
	public Text txtShopAvailable;
	public GameObject shopNoticeImg;
	
	/// <summary>
	/// Holds the last result of updateShopAvailable; it stays false until that delayed call runs,
	/// so ClickShop before then opens tab 0.
	/// </summary>
	bool _isAvailableShopping = false;
	
	//push notification
	private string _pushUserID = string.Empty;
	private string _pushToken  = string.Empty;

	/// <summary>
	/// The first Awake claims this slot, and any later copy destroys its own GameObject.
	/// </summary>
	public static TitleCanvasHandler instance = null;
	
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
    }
	
	void Start()
	{		
		SoundManager.instance.playStartGame();
		
		AdsManager.initAds();
		
		updateMissionAvailable();
		
		// Invoke finds the method by its name string, so renaming updateShopAvailable silently
		// breaks this call.
		Invoke("updateShopAvailable", 0.5f);

		MyGamePlayService.auth();
		
	}
	
	public void updateShopAvailable()
	{
		// A count of zero hides the badge; any other count is shown as text, for example 3 shows
		// "3".
		int availableShopping = WeaponManager.instance.countCanUpgrade();
		if (availableShopping == 0)
		{
			shopNoticeImg.SetActive(false);
			_isAvailableShopping = false;
		}
		else
		{
			shopNoticeImg.SetActive(true);
			txtShopAvailable.text = availableShopping+"";	
			_isAvailableShopping = true;
		}
	}

    public void updateMissionAvailable()
    {
		int numberOfAvailables = MissionManager.getNumberOfAvailableMission();
		// The text changes only for a positive count; at zero the image is hidden and the old text
		// is left in place.
		if (numberOfAvailables>0)
		{
			txtMissionAvailable.text = numberOfAvailables+"";
			missionNoticeImg.SetActive(true);
		}
		else
		{
			missionNoticeImg.SetActive(false);
		}
    }
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SoundManager.instance.playTouch();
			
			// The confirm box is checked first, so pressing Escape on the quit prompt dismisses it
			// instead of opening it again. The banner is hidden only for the confirm box and the
			// daily reward panel, the two panels that show one.
			if (confirmBoxPanel.activeSelf)
			{
				confirmBoxPanel.SetActive(false);
				AdmobAds.instance.hideBanner();
			}
			else if (freecoinPanel.activeSelf)
			{
				FreeCoinUI.instance.ClickCloseMe();
			}
			else if (accountPanel.activeSelf)
			{
				accountPanel.SetActive(false);
			}
			else if (dailyRewardPanel.activeSelf)
			{
				dailyRewardPanel.SetActive(false);
				AdmobAds.instance.hideBanner();
			}
			else if (missionPanel.activeSelf)
			{
				missionPanel.SetActive(false);
			}
			else if (optionPanel.activeSelf)
			{
				optionPanel.SetActive(false);
			}
			else if (shopPanel.activeSelf)
			{
				shopPanel.SetActive(false);
			}
			else if (modeSelectPanel.activeSelf)
			{
				modeSelectPanel.SetActive(false);
			}
			else if (!confirmBoxPanel.activeSelf)
			{
				confirmBoxPanel.SetActive(true);
				ConfirmBoxUI boxUI = confirmBoxPanel.GetComponent<ConfirmBoxUI>();
                // The box is set up as a yes/no prompt whose yes action is QUITBOX, and a bottom
                // banner shows while it is open.
                boxUI.setYesAction(ConfirmBoxUI.YesAction.QUITBOX);
				boxUI.updateBoxType(ConfirmBoxUI.BoxType.YESNO);
				boxUI.setInfo("ARE YOU SURE YOU WANT TO QUIT?");
				AdmobAds.instance.showBannerBottom();
			}
		}
	}

	/// <summary>
	/// Reuses the quit prompt's panel as an OK-only box; Escape later closes it through the first
	/// branch in Update.
	/// </summary>
	public void showInfoBox(string s)
	{
		confirmBoxPanel.SetActive(true);
		ConfirmBoxUI boxUI = confirmBoxPanel.GetComponent<ConfirmBoxUI>();
		boxUI.updateBoxType(ConfirmBoxUI.BoxType.OK);
		boxUI.setInfo(s);
	}

	/// <summary>
	/// Each call overwrites both stored push values.
	/// </summary>
	public void IdsAvailable(string userID, string pushToken)
	{
		_pushUserID 	= userID;
		_pushToken      = pushToken;
	}

	public void sendDailyRewardNotification()
	{

	}
	
	/// <summary>
	/// Play opens mode selection rather than loading a scene directly.
	/// </summary>
	public void ClickPlay()
	{
		ClickShowModeSelectPanel();
	}
	
	public void ClickShowDailyRewardPanel()
	{
		SoundManager.instance.playTouch();
		dailyRewardPanel.SetActive(true);
		AdmobAds.instance.showBannerTop();
	}

    public void ClickShowOptionPanel()
    {
		SoundManager.instance.playTouch();
        optionPanel.SetActive(true);
    }

    public void ClickShowShopPanel()
    {
		SoundManager.instance.playTouch();
        shopPanel.SetActive(true);
    }

    public void ClickSkill()
    {
		// The static tab index is set before the panel opens; the instance call below applies the
		// tab when ShopSkillUI already exists.
		ShopSkillUI.customActivateTabIndex = 1;
		
		ClickShowShopPanel();
		
		if (ShopSkillUI.instance != null)
		{
			ShopSkillUI.instance.ClickActivateTab(1);
		}
    }
	
	public void ClickShop()
    {
		// Tab 1 is chosen when an upgrade is available, otherwise tab 0, and the same choice is
		// repeated below for an existing instance.
		if (_isAvailableShopping)
		{
			ShopSkillUI.customActivateTabIndex = 1;
		}
		else
		{
			ShopSkillUI.customActivateTabIndex = 0;
		}
		        
		ClickShowShopPanel();
		
		if (ShopSkillUI.instance != null)
		{
			if (_isAvailableShopping)
			{
				ShopSkillUI.instance.ClickActivateTab(1);
			}
			else
			{
				ShopSkillUI.instance.ClickActivateTab(0);
			}
			
			// The skill tab is refreshed before updateGUI so the shop redraws with the newly
			// chosen tab.
			if (SkillTabUI.instance != null)
			{
				SkillTabUI.instance.refreshActivateTab();
			}
			
			ShopSkillUI.instance.updateGUI();
		}
    }

    public void ClickShowFreePanel()
    {
		SoundManager.instance.playTouch();
        freecoinPanel.SetActive(true);
    }
	
	public void ClickShowMissionPanel()
    {
        SoundManager.instance.playTouch();
        missionPanel.SetActive(true);
    }
	
	public void ClickShowAccountPanel()
	{
		SoundManager.instance.playTouch();
		accountPanel.SetActive(true);
	}

    public void ClickShowModeSelectPanel()
	{
		SoundManager.instance.playTouch();
		modeSelectPanel.SetActive(true);
    }

    public void ClickShowLeaderBoard()
    {
        SoundManager.instance.playTouch();
        // A signed-out player is taken through sign-in first, and the leaderboard opens only on
        // success.
        MyGamePlayService.showLeaderBoard();
    }
}
