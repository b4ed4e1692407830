using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// The unlockables shop: set parts, staffs and heroes bought with gems. The items stand in a row;
/// RayCheck's ray picks the one under it, which is the selected item.
/// </summary>
public class UnlockablesManager : MonoBehaviour {

	public static UnlockablesManager Ins;

	[Header("Menu")]
	public GameObject unlockablesMenu;
	public bool isMenuOpen;

	[Header("Items")]
	public Transform itemsContainer;
	public List<GameObject> itemList;
	public float itemSpacing = 2f;
	public Transform buttonEndPos;

	[Header("Labels")]
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI descLabel;
	public TextMeshProUGUI priceLabel;

	const int ITEM_PART = 1;
	const int ITEM_STAFF = 2;
	const int ITEM_HERO = 3;

	// The row's order; CharacterSelection opens the shop on 4 (Mage), 5 (White Witch) and 6 (Racoon).
	int[] itemTypes = { ITEM_PART, ITEM_PART, ITEM_PART, ITEM_STAFF, ITEM_HERO, ITEM_HERO, ITEM_HERO, ITEM_PART, ITEM_PART, ITEM_PART, ITEM_STAFF, ITEM_STAFF };
	int[] itemIds = { Game.SET_SILVER_HAT, Game.SET_SILVER_ROBE, Game.SET_SILVER_SHIRT, Game.STAFF_LUCK, Game.H_MAGE, Game.H_WHITE_WITCH, Game.H_RACOON, Game.SET_GOLD_HAT, Game.SET_GOLD_ROBE, Game.SET_GOLD_SHIRT, Game.STAFF_SS, Game.STAFF_POWER };
	public int[] itemPrices = { 100, 100, 100, 150, 300, 300, 500, 250, 250, 250, 150, 150 };
	string[] itemTitles = { LocKeys.U_SILVER_HAT, LocKeys.U_SILVER_ROBE, LocKeys.U_SILVER_SHIRT, LocKeys.STAFF_LUCK_TITLE, LocKeys.UNLOCK_MAGE, LocKeys.UNLOCK_WW, LocKeys.UNLOCK_RACOON, LocKeys.U_GOLD_HAT, LocKeys.U_GOLD_ROBE, LocKeys.U_GOLD_SHIRT, LocKeys.STAFF_SS_TITLE, LocKeys.STAFF_POWER_TITLE };
	string[] itemDescs = { LocKeys.U_FULL_SILVER_DESC, LocKeys.U_FULL_SILVER_DESC, LocKeys.U_FULL_SILVER_DESC, LocKeys.STAFF_LUCK_DESC, LocKeys.DIFFICULTY_HARD, LocKeys.DIFFICULTY_EASY, LocKeys.DIFFICULTY_INSANE, LocKeys.U_FULL_GOLD_DESC, LocKeys.U_FULL_GOLD_DESC, LocKeys.U_FULL_GOLD_DESC, LocKeys.STAFF_SS_DESC, LocKeys.STAFF_POWER_DESC };

	int currentItem;
	int shownItem = -1;

	void Awake(){
		Ins = this;
	}

	public void callMenu(){
		callMenu(currentItem);
	}

	public void callMenu(int _item){
		SoundFX.Ins.PlayGuiSnd();
		Analytics_M.Ins.reportUnlockablesSelect();
		unlockablesMenu.SetActive(true);
		isMenuOpen = true;
		showItem(_item);
	}

	public void hideMenu(){
		SoundFX.Ins.PlayGuiSnd();
		isMenuOpen = false;
		unlockablesMenu.SetActive(false);
		CharacterSelection.Ins.checkLockState();

		// The gold set is announced once, after a full silver set is worn.
		if(DataManager.Ins.getIntValue(DataManager.GOLD_SET_NOTIFICATED) == 0 && LevelManager.Ins.CurrentHero.mSetAdmin.haveFullSilver()){
			DataManager.Ins.saveIntValue(DataManager.GOLD_SET_NOTIFICATED, 1);
			GoldSetNotif.Ins.showMenu();
		}
	}

	public void nextItem(){
		showItem((currentItem + 1) % itemList.Count);
	}

	public void prevItem(){
		showItem((currentItem + itemList.Count - 1) % itemList.Count);
	}

	/// <summary>
	/// Slides the row so the item stands under the ray; RayCheck selects it on its next frame.
	/// </summary>
	void showItem(int _item){
		itemsContainer.localPosition = new Vector3(-_item * itemSpacing, 0, 0);
		shownItem = -1;
	}

	public void checkItemData(RaycastHit2D _hit){
		int item = itemList.IndexOf(_hit.collider.gameObject);
		if(item == shownItem){
			return;
		}

		currentItem = item;
		shownItem = item;
		titleLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(itemTitles[item]));
		descLabel.SetText(LocalizationManager.Ins.GetLocalizedValue(itemDescs[item]));
		refreshBuyButton();
	}

	//-------------------------------------------------------
	//  Owned and worn
	//-------------------------------------------------------

	bool isOwned(int _item){
		switch(itemTypes[_item]){
			case ITEM_PART: return DataManager.Ins.havePart(Game.getSetPartId(itemIds[_item]));
			case ITEM_STAFF: return DataManager.Ins.haveStaff(Game.getStaffString(itemIds[_item]));
			default: return DataManager.Ins.getIntValue(Game.getHeroId(itemIds[_item]) + DataManager.KEY_UNLOCKED) == 1;
		}
	}

	bool isEquipped(int _item){
		if(itemTypes[_item] == ITEM_STAFF){
			return LevelManager.Ins.CurrentHero.mStaffMngr.haveStaff(getStaffVal(itemIds[_item]));
		}
		return DataManager.Ins.getString(Game.getHeroId() + Game.getSetElementId(getElement(itemIds[_item]))) == getPartCode(itemIds[_item]);
	}

	int getElement(int _part){
		return (_part - 1) % 4 + 1;
	}

	string getPartCode(int _part){
		return _part < Game.SET_GOLD_HAT ? Game.SILVER_PART_VAL : Game.GOLD_PART_VAL;
	}

	string getStaffVal(int _staff){
		switch(_staff){
			case Game.STAFF_LUCK: return Game.STAFF_LUCK_VAL;
			case Game.STAFF_SS: return Game.STAFF_SS_VAL;
			default: return Game.STAFF_POWER_VAL;
		}
	}

	void refreshBuyButton(){
		BuyButton.Ins.setInteractable(true);

		if(!isOwned(currentItem)){
			BuyButton.Ins.setLocked();
			priceLabel.SetText(itemPrices[currentItem].ToString());
		}else if(itemTypes[currentItem] == ITEM_HERO){
			BuyButton.Ins.setToEquip();
			BuyButton.Ins.setInteractable(false);
			priceLabel.SetText("-");
		}else if(isEquipped(currentItem)){
			BuyButton.Ins.setToUnequip();
			priceLabel.SetText("-");
		}else{
			BuyButton.Ins.setToEquip();
			priceLabel.SetText("-");
		}

		BuyButton.Ins.updateImages();
	}

	//-------------------------------------------------------
	//  Buy, equip, unequip
	//-------------------------------------------------------

	/// <summary>
	/// The buy button: a locked item is bought with gems (too few open the gem store), an owned part
	/// or staff is put on or taken off.
	/// </summary>
	public void onBuyClick(){
		if(!isOwned(currentItem)){
			buyItem();
		}else if(itemTypes[currentItem] == ITEM_STAFF){
			DataManager.Ins.saveStringValue(Game.getHeroId() + Game.KEY_CURRENT_STAFF, isEquipped(currentItem) ? "000" : getStaffVal(itemIds[currentItem]));
			SoundFX.Ins.PlayGuiSnd();
		}else if(itemTypes[currentItem] == ITEM_PART){
			DataManager.Ins.saveStringValue(Game.getHeroId() + Game.getSetElementId(getElement(itemIds[currentItem])), isEquipped(currentItem) ? "100" : getPartCode(itemIds[currentItem]));
			SoundFX.Ins.PlayGuiSnd();
		}

		refreshHero();
		refreshBuyButton();
	}

	void buyItem(){
		int price = itemPrices[currentItem];
		if(DataManager.Ins.getGems() < price){
			IAP_M.Ins.openMenu();
			return;
		}

		DataManager.Ins.saveGems(-price);
		SoundFX.Ins.Play(SoundFX.Ins.unlockSnd);

		switch(itemTypes[currentItem]){
			case ITEM_PART:
				DataManager.Ins.unlockPart(Game.getHeroId() + Game.getSetPartId(itemIds[currentItem]));
				break;
			case ITEM_STAFF:
				DataManager.Ins.unlockPart(Game.getHeroId() + Game.getStaffString(itemIds[currentItem]));
				break;
			case ITEM_HERO:
				DataManager.Ins.unlockHeroe(Game.getHeroId(itemIds[currentItem]) + DataManager.KEY_UNLOCKED);
				GooglePlay.Ins.unlockMageUnlockAchievement(itemIds[currentItem] - 1);
				CharacterSelection.Ins.checkLockState();
				break;
		}
		MainMenuManager.Ins.setGemLabel();
	}

	public void unlockSetPart(int _part, string _code){
		unlockSetPart(_part, _code, Game.getHeroId());
	}

	/// <summary>
	/// Owns set part _part (Game.SET_*) for _hero and wears it: the code goes under hero + element,
	/// as SetAdmin.checkSet reads it.
	/// </summary>
	public void unlockSetPart(int _part, string _code, string _hero){
		DataManager.Ins.unlockPart(_hero + Game.getSetPartId(_part));
		DataManager.Ins.saveStringValue(_hero + Game.getSetElementId(getElement(_part)), _code);
		refreshHero();
	}

	/// <summary>
	/// Shows the outfit on the hero and reports a full set.
	/// </summary>
	void refreshHero(){
		SetAdmin setAdmin = LevelManager.Ins.CurrentHero.mSetAdmin;
		setAdmin.checkSet();
		LevelManager.Ins.checkSetForParticles();

		if(setAdmin.haveFullGold()){
			GooglePlay.Ins.unlockAchievement(AchievementManager.KEY_FULL_GOLD);
		}
		if(setAdmin.haveFullSilver()){
			GooglePlay.Ins.unlockAchievement(AchievementManager.KEY_FULL_SILVER);
		}
	}
}
