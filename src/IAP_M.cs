/*
 * Runs in-app purchases through Unity IAP, plus the gem and gold popups around them. Start picks
 * the product IDs and registers them with the store once. The store controller is kept in static
 * fields, so later instances reuse it. A purchase starts in BuyIAP, which maps a number to a
 * product ID, and returns through ProcessPurchase, which grants gems or saves a feature flag
 * depending on product type. Gems are granted at once when Time.timeScale is 0, or else through a
 * half-second DOTween count-up whose completion saves the amount. Update refreshes price and gold
 * labels while their menus are open.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

public class IAP_M : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Set in Awake to the latest instance; IAP_Bttn reaches this component through it.
	/// </summary>
	public static IAP_M Ins;
	/// <summary>
	/// True once the store has initialized, in this or an earlier instance; false before that and
	/// after a failed initialization.
	/// </summary>
	public bool isAuthorized = false;

	[Header("Elements")]
	public GameObject iapMenu;
	public TextMeshProUGUI bunchBagPriveLabel;
	public TextMeshProUGUI bigBagPriveLabel;
	public TextMeshProUGUI mediumBagPriveLabel;
	public TextMeshProUGUI smallBagPriveLabel;
	public TextMeshProUGUI menuTitle;
	/// <summary>
	/// Static product ID last chosen by getIdByNum; empty until the first call, and empty again
	/// after an unmapped number.
	/// </summary>
	public static string mCurrentIapItem = string.Empty;

	public List<IAP_Bttn> iapButtons;
	/// <summary>
	/// Gem amount waiting for the count-up tween to finish; goldAnimCompleted saves it.
	/// </summary>
	private int goldToGive;
	public bool wasOpenFromGame;

	public GameObject gemsToGoldMenu;
	public TextMeshProUGUI gemsToGoldTitle;
	public TextMeshProUGUI gemsToGoldPrice;
	public TextMeshProUGUI currentGold;

	/// <summary>
	/// Static, so an initialized store outlives this component being destroyed and recreated;
	/// IsInitialized requires both of these fields to be set.
	/// </summary>
	private static IStoreController m_StoreController;
  private static IExtensionProvider m_StoreExtensionProvider;
  

    /// <summary>
    /// setGeneralKeys copies these K_AN_ values into the K_ fields that registration, lookup and
    /// purchase handling use.
    /// </summary>
    private string K_AN_GEMS_BUNCH = "bunchgems";
	private string K_AN_GEMS_BAG_BIG = "bigbaggems";
	private string K_AN_GEMS_BAG_MEDIUM = "mediumbaggems";
	private string K_AN_GEMS_BAG_SMALL = "smallbaggems";
  	private string K_AN_DOUBLE_COINS = "doublecoins";
  	private string K_AN_FULL_GOLD = "goldset";
  	private string K_AN_FULL_SILVER = "silverset";
  	private string K_AN_REMOVE_ADS = "removeads";
  	private string K_AN_REMOVE_ADS_AND_DOUBLE_COINS = "removendouble";
  	private string K_AN_PROMO_POPUP = "fbpromo2";

    private string K_IOS_GEMS_BUNCH = "bunchgems";
	private string K_IOS_GEMS_BAG_BIG = "bigbagcoins";
	private string K_IOS_GEMS_BAG_MEDIUM = "mediumbagcoins";
	private string K_IOS_GEMS_BAG_SMALL = "smallbagcoins";
  	private string K_IOS_DOUBLE_COINS = "doublecoins";
  	private string K_IOS_FULL_GOLD = "goldset";
  	private string K_IOS_FULL_SILVER = "silverset";
  	private string K_IOS_REMOVE_ADS = "removeads";
  	private string K_IOS_REMOVE_ADS_AND_DOUBLE_COINS = "removendouble";
  	private string K_IOS_PROMO_POPUP = "fbpromo2";

  	/// <summary>
  	/// Working IDs read by InitializePurchasing, getIdByNum, Update and the process methods. Their
  	/// initial values hold only until setGeneralKeys runs, except K_PROMO_POPUP, which it leaves
  	/// unchanged.
  	/// </summary>
  	private string K_GEMS_BUNCH = "bunchgems";
	private string K_GEMS_BAG_BIG = "bigbagcoins";
	private string K_GEMS_BAG_MEDIUM = "mediumbagcoins";
	private string K_GEMS_BAG_SMALL = "smallbagcoins";
  	private string K_DOUBLE_COINS = "doublecoins";
  	private string K_FULL_GOLD = "goldset";
  	private string K_FULL_SILVER = "silverset";
  	private string K_REMOVE_ADS = "removeads";
  	private string K_REMOVE_ADS_AND_DOUBLE_COINS = "removendouble";
  	private string K_PROMO_POPUP = "fbpromo1";

  	private int NUM_COINS_BAG_BIG = 1;
  	private int NUM_COINS_BAG_MEDIUM = 2;
  	private int NUM_COINS_BAG_SMALL = 3;
  	private int NUM_DOUBLE_COINS = 4;
  	private int NUM_FULL_GOLD = 5;
  	private int NUM_FULL_SILVER = 6;
  	private int NUM_REMOVE_ADS = 7;
  	private int NUM_REMOVE_ADS_AND_DOUBLE_COINS = 8;
  	private int NUM_PROMO_POPUP = 9;
  

	void Awake()
	{
		Ins = this;
	}

	void Start()
	{
		// Keys must be set before InitializePurchasing registers products, or the store would be
		// built with the initial K_ values.
		setGeneralKeys();
    	// A store initialized by an earlier instance is reused instead of being initialized again.
    	if (m_StoreController == null)
		{
			isAuthorized = false;
			InitializePurchasing();
		}
		else
		{
			isAuthorized = true;
		}
	}

	void Update()
	{
		// Refreshed every frame while the popup is open, so the value follows roundGold changes
		// made elsewhere.
		if(gemsToGoldMenu.activeInHierarchy)
		{
			currentGold.text = LevelManager.Ins.roundGold.ToString();
		}

		if(!iapMenu.activeInHierarchy)
		{
			return;
		}

		// Prices show "-" until the store is initialized, then switch to store prices on the next
		// frame.
		bunchBagPriveLabel.text = getLocalizedPrice(K_GEMS_BUNCH);
		bigBagPriveLabel.text = getLocalizedPrice(K_GEMS_BAG_BIG);
		mediumBagPriveLabel.text = getLocalizedPrice(K_GEMS_BAG_MEDIUM);
		smallBagPriveLabel.text = getLocalizedPrice(K_GEMS_BAG_SMALL);
	}

	public string getLocalizedPrice(string _id)
	{
		string returningString = string.Empty;
		// Saved language index, compared with Game.LANG_KOREAN below.
		int mLang = DataManager.Ins.getIntValue(DataManager.KEY_LANG_ITER);

		if(IsInitialized())
		{
			returningString = m_StoreController.products.WithID(_id).metadata.localizedPriceString;

			// For a won price or the Korean language, the bare number from localizedPrice replaces
			// the formatted string, so the label shows only the decimal amount.
			if(returningString.Contains("₩") || mLang == Game.LANG_KOREAN) 
			{
				returningString = m_StoreController.products.WithID(_id).metadata.localizedPrice.ToString();
			}

			return returningString;
		}

		return "-";
	}

	public void openGemsToGoldPopup()
	{
		MainMenuManager.Ins.setGemLabel();
		gemsToGoldMenu.SetActive(true);
		string result = LocalizationManager.Ins.GetLocalizedValue(LocKeys.GEMS_TO_GOLD_TITLE);
		// The title text is a format string; its placeholder receives the gold that the exchange
		// gives.
		string resultString = string.Format(result, GeneralData.GEMS_TO_GOLD_VAL);
		gemsToGoldTitle.text = resultString;
		gemsToGoldPrice.text = GeneralData.GEMS_TO_GOLD_COST.ToString();
	}

	public void closeGemsToGoldPopup()
	{
		SoundFX.Ins.PlayGuiSnd();
		gemsToGoldMenu.SetActive(false);
	}

	public void onGemsToCoinsClick()
	{
		int gems = DataManager.Ins.getGems();

		// Not enough gems: the popup stays open and the purchase menu opens on top of it.
		if(gems < GeneralData.GEMS_TO_GOLD_COST)
		{
			SoundFX.Ins.PlayGuiSnd();
			openMenu();
			return;
		}

		SoundFX.Ins.Play(SoundFX.Ins.goldCoin);
		// Gold is added to the round total, and the gem cost is removed by passing its negative to
		// saveGems; with a cost of 10, saveGems(-10) is called.
		LevelManager.Ins.roundGold += GeneralData.GEMS_TO_GOLD_VAL;
		Continue.Ins.currentGoldText.text = LevelManager.Ins.roundGold.ToString();
		DataManager.Ins.saveGems(-GeneralData.GEMS_TO_GOLD_COST);
		closeGemsToGoldPopup();
	}

	public void openMenu()
	{
		// Labels are rebuilt before showing so they use the current language.
		for(int i = 0; i < iapButtons.Count; i++)
		{
			iapButtons[i].setText();
		}

		iapMenu.SetActive(true);
		SoundFX.Ins.PlayGuiSnd();
		menuTitle.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.TITLE_IAP_POPUP);
	}

	public void openMenuFromGame()
	{
		// Opens only while the gold counter is visible and the game is not already in a menu
		// state.
		if(!MainMenuManager.Ins.goldCounterSprite.gameObject.activeInHierarchy || Game.isInMenus())
		{
			return;
		}

		Game.state = Game.S_MENUS;
		MainMenuManager.Ins.setGemLabel();
		MainMenuManager.Ins.showGems();
		wasOpenFromGame = true;
		// Pausing here also makes giveGems save instantly, since it checks Time.timeScale == 0.
		// closeMenu undoes the pause only when wasOpenFromGame is set.
		Time.timeScale = 0.0f;

		for(int i = 0; i < iapButtons.Count; i++)
		{
			iapButtons[i].setText();
		}

		iapMenu.SetActive(true);
		SoundFX.Ins.PlayGuiSnd();
		menuTitle.text = LocalizationManager.Ins.GetLocalizedValue(LocKeys.TITLE_IAP_POPUP);
	}

	public void closeMenu()
	{
		if(wasOpenFromGame)
		{
			wasOpenFromGame = false;
			Time.timeScale = 1.0f;
			Game.state = Game.S_INGAME;
		}

		iapMenu.SetActive(false);
		SoundFX.Ins.PlayGuiSnd();
	}

	/// <summary>
	/// Same split as giveGems: at timeScale 0 gold is saved at once with saveGold. Otherwise the
	/// amount goes through addGoldAnim, whose completion passes it to saveGems.
	/// </summary>
	public void giveCoins(int _coinsAmount)
	{
		SoundFX.Ins.Play(SoundFX.Ins.goldCoin);

		if(Time.timeScale == 0)
		{
			DataManager.Ins.saveGold(_coinsAmount);
			return;
		}
		
		goldToGive = _coinsAmount;
		addGoldAnim(_coinsAmount);
	}

	public void giveGems(int _gemsAmount)
	{
		SoundFX.Ins.Play(SoundFX.Ins.goldCoin);

		// When paused, addGoldAnim would return at once, so the gems are saved here directly and
		// the label refreshed.
		if(Time.timeScale == 0)
		{
			DataManager.Ins.saveGems(_gemsAmount);
			MainMenuManager.Ins.setGemLabel();
			return;
		}
		
		// Saving waits for goldAnimCompleted; until then only the label changes.
		goldToGive = _gemsAmount;
		addGoldAnim(_gemsAmount);
	}

	int mOldGold;

	/// <summary>
	/// Counts the label from the saved gem value up to that value plus the amount over 0.5 seconds.
	/// Example: with 120 saved and 50 granted, mOldGold runs from 120 to 170, updateGold shows each
	/// step, then goldAnimCompleted saves goldToGive.
	/// </summary>
	public void addGoldAnim(int _coinsAmount)
	{
		if(Time.timeScale == 0)
		{
			return;
		}

		// Stays true for the length of the tween and is cleared in goldAnimCompleted.
		LootManager.Ins.isIncrementingGold = true;
		
		int _mGold = DataManager.Ins.getIntValue(DataManager.Ins.gemKey);

		// mOldGold is the tweened value that updateGold reads on each tween update.
		mOldGold = _mGold;
		MainMenuManager.Ins.setGoldLabel(mOldGold);

		DOTween.To(()=> mOldGold, x=> mOldGold = x, _mGold + _coinsAmount, 0.5f).OnUpdate(updateGold).OnComplete(goldAnimCompleted);
	}

	public void updateGold()
	{
		MainMenuManager.Ins.setGoldLabel(mOldGold);
	}

	public void goldAnimCompleted()
	{
		LootManager.Ins.isIncrementingGold = false;
		DataManager.Ins.saveGems(goldToGive);
	}

    public void InitializePurchasing() 
    {
        // Prevents a second initialization once the static controller is set.
        if (IsInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

	    // Gem bags are consumables and go to processIapBags; the remaining items are
	    // non-consumables and go to processIap.
	    builder.AddProduct(K_GEMS_BUNCH, ProductType.Consumable);
	    builder.AddProduct(K_GEMS_BAG_BIG, ProductType.Consumable);
	    builder.AddProduct(K_GEMS_BAG_MEDIUM, ProductType.Consumable);
	    builder.AddProduct(K_GEMS_BAG_SMALL, ProductType.Consumable);
	    builder.AddProduct(K_DOUBLE_COINS, ProductType.NonConsumable);
	    builder.AddProduct(K_FULL_GOLD, ProductType.NonConsumable);
	    builder.AddProduct(K_FULL_SILVER, ProductType.NonConsumable);
	    builder.AddProduct(K_REMOVE_ADS, ProductType.NonConsumable);
	    builder.AddProduct(K_REMOVE_ADS_AND_DOUBLE_COINS, ProductType.NonConsumable);
	    builder.AddProduct(K_PROMO_POPUP, ProductType.NonConsumable);

        // The result arrives later, in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
  	}

  	public bool IsInitialized()
  	{
    	return m_StoreController != null && m_StoreExtensionProvider != null;
  	}

  	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
  	{
		isAuthorized = true;
		m_StoreController = controller;
   	 	m_StoreExtensionProvider = extensions;

		// A promo menu requested before the store was ready is shown now that the store is
		// initialized.
		if(PromoPopup.Ins.showMenuInvoked)
		{
			PromoPopup.Ins.showMenu();
		}
  	}

  	public void OnInitializeFailed(InitializationFailureReason error)
  	{
		isAuthorized = false;
  	}

	public void BuyIAP(int _id)
	{
		BuyProductID(getIdByNum(_id));
	}

	/// <summary>
	/// Maps the numbers 1 to 10 to product IDs: 1 to 9 follow the order of the NUM_ fields, and 10
	/// is the gem bunch. Any other number yields an empty string, which is also stored in
	/// mCurrentIapItem.
	/// </summary>
	public string getIdByNum(int _id)
	{
		string iapType = string.Empty;

		switch(_id)
		{
		case 1:
			iapType = K_GEMS_BAG_BIG;
			break;
		case 2:
			iapType = K_GEMS_BAG_MEDIUM;
			break;
		case 3:
			iapType = K_GEMS_BAG_SMALL;
			break;
		case 4:
			iapType = K_DOUBLE_COINS;
			break;
		
		case 5:
			iapType = K_FULL_GOLD;
			break;
		
		case 6:
			iapType = K_FULL_SILVER;
			break;
		
		case 7:
			iapType = K_REMOVE_ADS;
			break;
		
		case 8:
			iapType = K_REMOVE_ADS_AND_DOUBLE_COINS;
			break;

		case 9:
			iapType = K_PROMO_POPUP;
			break;

		case 10:
			iapType = K_GEMS_BUNCH;
			break;
		}

		mCurrentIapItem = iapType;
		
		return iapType;
	}

	private void BuyProductID(string productId)
	{
		// Any exception from the product lookup or from starting the purchase is caught and
		// ignored.
		try
		{
			// When the store is not initialized, nothing happens and the caller gets no feedback.
			if (IsInitialized())
			{
				Product product = m_StoreController.products.WithID(productId);

				// An unknown ID or an unavailable product is only logged.
				if (product != null && product.availableToPurchase)
				{
					m_StoreController.InitiatePurchase(product);
				}
				else
				{
					Debug_M.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					Debug_M.Log(productId);
				}
			}
			else
			{
			}
		}
		catch (System.Exception) {
			
		}
	}

    /// <summary>
    /// Called by Unity IAP after a purchase. The product type from the store definition decides the
    /// route: consumables go to processIapBags, non-consumables to processIap.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		if(args.purchasedProduct.definition.type == ProductType.Consumable && args.purchasedProduct.definition.id != string.Empty)
		{
			processIapBags(args.purchasedProduct.definition.id);
		}

		else if(args.purchasedProduct.definition.type == ProductType.NonConsumable && args.purchasedProduct.definition.id != string.Empty)
		{
			processIap(args.purchasedProduct.definition.id);
		}

		else
		{
			Debug_M.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		// Complete tells Unity IAP the purchase is finished, so it is not delivered again; this
		// holds even for an unrecognized product.
		return PurchaseProcessingResult.Complete;
  	}

  	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
  	{
    	Debug_M.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",product.definition.storeSpecificId, failureReason));
  	}

	/// <summary>
	/// Each consumable ID grants its GeneralData gem amount; an ID matching none of the four grants
	/// nothing.
	/// </summary>
	public void processIapBags(string _id)
	{
		if(_id == K_GEMS_BUNCH)
		{
			giveGems(GeneralData.IAP_BUNCH_BAG);
			return;
		}

		if(_id == K_GEMS_BAG_BIG)
		{
			giveGems(GeneralData.IAP_BIG_BAG);
			return;
		}

		if(_id == K_GEMS_BAG_MEDIUM)
		{
			giveGems(GeneralData.IAP_MEDIUM_BAG);
			return;
		}

		if(_id == K_GEMS_BAG_SMALL)
		{
			giveGems(GeneralData.IAP_SMALL_BAG);
			return;
		}
	}

	/// <summary>
	/// The gem-bag branches repeat processIapBags. Every other branch saves a flag of 1 under a
	/// DataManager key, which haveDoubleCoins and the other have checks compare with 1.
	/// </summary>
	public void processIap(string _id)
	{
		if(_id == K_GEMS_BUNCH)
		{
			giveGems(GeneralData.IAP_BUNCH_BAG);
			return;
		}

		if(_id == K_GEMS_BAG_BIG)
		{
			giveGems(GeneralData.IAP_BIG_BAG);
			return;
		}

		if(_id == K_GEMS_BAG_MEDIUM)
		{
			giveGems(GeneralData.IAP_MEDIUM_BAG);
			return;
		}

		if(_id == K_GEMS_BAG_SMALL)
		{
			giveGems(GeneralData.IAP_SMALL_BAG);
			return;
		}
		
		if(_id == K_DOUBLE_COINS)
		{
			DataManager.Ins.saveIntValue(DataManager.IAP_DOUBLE_COINS, 1);
			return;
		}

		if(_id == K_FULL_GOLD)
		{
			DataManager.Ins.saveIntValue(DataManager.IAP_FULL_GOLD, 1);
			// Parts 5 to 7 receive the same unlock code; the silver branch below does the same for
			// parts 1 to 3 with a different code.
			UnlockablesManager.Ins.unlockSetPart(5, "001");
			UnlockablesManager.Ins.unlockSetPart(6, "001");
			UnlockablesManager.Ins.unlockSetPart(7, "001");
			return;
		}

		if(_id == K_FULL_SILVER)
		{
			DataManager.Ins.saveIntValue(DataManager.IAP_FULL_SILVER, 1);
			UnlockablesManager.Ins.unlockSetPart(1, "010");
			UnlockablesManager.Ins.unlockSetPart(2, "010");
			UnlockablesManager.Ins.unlockSetPart(3, "010");
			return;
		}

		if(_id == K_REMOVE_ADS)
		{
			DataManager.Ins.saveIntValue(DataManager.IAP_NO_ADS, 1);
			return;
		}

		if(_id == K_REMOVE_ADS_AND_DOUBLE_COINS)
		{
			DataManager.Ins.saveIntValue(DataManager.IAP_NO_ADS_DOUBLE_COINS, 1);
			return;
		}

		if(_id == K_PROMO_POPUP)
		{
			SoundFX.Ins.Play(SoundFX.Ins.unlockSnd);
			DataManager.Ins.saveIntValue(DataManager.IAP_PROMO_POPUP, 1);
			DataManager.Ins.saveIntValue(DataManager.IAP_FULL_SILVER, 1);
			// Promo grant: silver parts 1 to 3 with an extra "Witch" argument, a hero unlock, and
			// gems saved directly with no count-up; the promo menu is then hidden.
			UnlockablesManager.Ins.unlockSetPart(1, "010", "Witch");
			UnlockablesManager.Ins.unlockSetPart(2, "010", "Witch");
			UnlockablesManager.Ins.unlockSetPart(3, "010", "Witch");
			DataManager.Ins.unlockHeroe("MageUnlocked");
			DataManager.Ins.saveGems(GeneralData.PROMO_GEMS_TO_GIVE);
			MainMenuManager.Ins.setGemLabel();
			PromoPopup.Ins.promoMenu.SetActive(false);
			return;
		}
	}

	public bool haveDoubleCoins()
	{
		// True only for a saved value of exactly 1.
		if(DataManager.Ins.getIntValue(DataManager.IAP_DOUBLE_COINS) == 1)
		{
			return true;
		}

		return false;
	}

	public bool haveNoAds()
	{
		if(DataManager.Ins.getIntValue(DataManager.IAP_NO_ADS) == 1)
		{
			return true;
		}

		return false;
	}

	public bool haveDoubleCoinsAndNoAds()
	{
		if(DataManager.Ins.getIntValue(DataManager.IAP_NO_ADS_DOUBLE_COINS) == 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Must run before InitializePurchasing; Start calls it first.
	/// </summary>
	public void setGeneralKeys()
	{
		K_GEMS_BUNCH = K_AN_GEMS_BUNCH;
		K_GEMS_BAG_BIG = K_AN_GEMS_BAG_BIG;
		K_GEMS_BAG_MEDIUM = K_AN_GEMS_BAG_MEDIUM;
		K_GEMS_BAG_SMALL = K_AN_GEMS_BAG_SMALL;
		K_DOUBLE_COINS = K_AN_DOUBLE_COINS;
		K_FULL_GOLD = K_AN_FULL_GOLD;
		K_FULL_SILVER = K_AN_FULL_SILVER;
		K_REMOVE_ADS = K_AN_REMOVE_ADS;
		K_REMOVE_ADS_AND_DOUBLE_COINS = K_AN_REMOVE_ADS_AND_DOUBLE_COINS;
	}

	public void restorePurchases()
	{

	}	
}
