/*
 * Drives the unlockables shop, the character selection, the gem store with its paid products, the
 * promo popup and the stage-jump banner, and checks the gems spent and the items worn. Buying and
 * wearing take repeated clicks on one button, whose label Show() reports as buy, equip or unequip.
 * The effects are read from the outfit text, from PlayerPrefs and from the hero's hearts in a
 * following run. StandInStore.PayForTest completes a purchase of a product id, and the tests then
 * wait briefly before checking gems.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The unlockables shop.
/// </summary>
public class ShopTests : GameTest
{
	const string Gems = "GemsAmount";

	/// <summary>
	/// Counts the heart objects that are active, so the display can be checked against the hero's
	/// life.
	/// </summary>
	static int HeartsShown()
	{
		return LevelManager.Ins.heartList.Count(h => h.activeSelf);
	}

	[Fact]
	public void AFullSilverSetBoughtAndWornShowsOnTheHeroAndAddsAHeartInTheRun()
	{
		Launch((Gems, 350));
		Do("click UnlockablesManager.callMenu", "wait 0.2");
		// The first shop item is the Silver Hat, priced at 100 gems.
		Assert.Contains("shop: Silver Hat - Wear the full silver set: +1 heart  price 100  button: buy", Show());

		for (int part = 0; part < 3; part++)
		{
			// For each of the hat, robe and shirt, the first click buys the part and the second
			// wears it, after which the button offers unequip.
			Do("click UnlockablesManager.onBuyClick", "click UnlockablesManager.onBuyClick");
			Assert.Contains("button: unequip", Show());
			Do("click UnlockablesManager.nextItem");
		}
		// 350 - 3 × 100 = 50.
		Assert.Equal(50, DataManager.Ins.getGems());
		Assert.Contains("outfit: Witch_SilverHat, Witch_SilverRobe, Witch_SilverShirt", Show());
		Assert.Equal(100, Social.AchievementProgress[AchievementManager.KEY_FULL_SILVER]);

		// The gold set is announced once; its mark opens the shop again.
		Do("click UnlockablesManager.hideMenu");
		Assert.Contains("open: gold set notice", Show());
		Do("click GoldSetNotif.onMarkClick");
		Assert.Contains("open: shop", Show());
		Do("click UnlockablesManager.hideMenu");
		Assert.Contains("open: -", Show());

		StartRun();
		// The silver set adds a heart, giving 3 instead of the 2 that a plain outfit gives in the
		// last row of the theory below.
		Assert.Equal(3, LevelManager.Ins.CurrentHero.life);
		Assert.Equal(3, HeartsShown());
		NoErrors();
	}

	[Fact]
	public void ALockedHeroIsRefusedWithTooFewGemsThenBoughtAndPlayable()
	{
		// 299 gems is one short of the Mage's price of 300.
		Launch((Gems, 299));
		Do("click CharacterSelection.nextChar", "wait 0.6", "click CharacterSelection.unlockCharacter");
		Assert.Contains("hero: Mage (locked, unlock button shown)", Show());
		Assert.Contains("price 300  button: buy", Show());

		Do("click UnlockablesManager.onBuyClick");
		// The refused purchase opens the gem store and takes no gems.
		Assert.Contains("open: shop, gem store", Show());
		Assert.Equal(299, DataManager.Ins.getGems());
		Assert.False(DataManager.Ins.haveHeroe());

		Do("click IAP_M.closeMenu");
		// One more gem brings the total to 300, which the purchase then spends down to 0.
		DataManager.Ins.saveGems(1);
		Do("click UnlockablesManager.onBuyClick");
		Assert.Equal(0, DataManager.Ins.getGems());
		// The bought hero is not yet equipped but is already playable, on Hard.
		Assert.Contains("button: equip (off)", Show());
		Assert.Contains("hero: Mage  difficulty: Hard  play: on", Show());
		Assert.Equal(100, Social.AchievementProgress[AchievementManager.KEY_UNLOCK_MAGE]);

		Do("click UnlockablesManager.hideMenu");
		StartRun();
		Assert.Equal(Game.H_MAGE, Game.c_Hero);
		NoErrors();
	}

	[Fact]
	public void OneStaffIsWornAtATimeAndUnequipTakesItOff()
	{
		Launch((Gems, 300));
		// Three steps right from the first item reach the Luck Staff.
		Do("click UnlockablesManager.callMenu", "click UnlockablesManager.nextItem", "click UnlockablesManager.nextItem", "click UnlockablesManager.nextItem");
		Assert.Contains("shop: Luck Staff", Show());
		Do("click UnlockablesManager.onBuyClick", "click UnlockablesManager.onBuyClick");
		Assert.Contains("Witch_LuckStaff", Show());

		for (int i = 0; i < 4; i++)
		{
			// Four steps back reach the Power Staff, and wearing it replaces the Luck Staff.
			Do("click UnlockablesManager.prevItem");
		}
		Do("click UnlockablesManager.onBuyClick", "click UnlockablesManager.onBuyClick");
		// The two staffs together cost the full 300 gems.
		Assert.Equal(0, DataManager.Ins.getGems());
		Assert.Contains("outfit: Witch_PowerStaff  star", Show());
		Assert.True(LevelManager.Ins.CurrentHero.mStaffMngr.haveStaff(Game.STAFF_POWER_VAL));

		// A third click on the worn item unequips it.
		Do("click UnlockablesManager.onBuyClick");
		Assert.Contains("outfit: -", Show());
		Assert.Contains("button: equip", Show());
		Assert.False(LevelManager.Ins.CurrentHero.mStaffMngr.haveStaff(Game.STAFF_POWER_VAL));
		NoErrors();
	}

	/// <summary>
	/// The worn codes of hat, robe and shirt: three silver or gold parts make a silver set (+1),
	/// three gold a gold set (+2).
	/// </summary>
	[Theory]
	[InlineData("010", "010", "010", 3)]
	[InlineData("001", "001", "001", 4)]
	[InlineData("001", "010", "001", 3)]
	[InlineData("001", "001", "100", 2)]
	public void TheWornSetGivesItsHeartsInTheRun(string _hat, string _robe, string _shirt, int _hearts)
	{
		// Row three mixes gold and silver parts and still counts as a silver set, giving 3. Row
		// four's "100" shirt breaks the set and leaves the base 2.
		Launch(("WitchHat", _hat), ("WitchRobe", _robe), ("WitchShirt", _shirt));
		StartRun();
		Assert.Equal(_hearts, LevelManager.Ins.CurrentHero.life);
		Assert.Equal(_hearts, HeartsShown());
	}
}

/// <summary>
/// The gem store, the paid offers and the gems-to-gold swap.
/// </summary>
public class GemStoreTests : GameTest
{
	[Fact]
	public void TheStoreShowsItsPricesAndAnUnpaidBagGivesNothing()
	{
		Launch();
		Do("click IAP_M.openMenu");
		Assert.All(new[] { IAP_M.Ins.smallBagPriveLabel, IAP_M.Ins.mediumBagPriveLabel, IAP_M.Ins.bigBagPriveLabel, IAP_M.Ins.bunchBagPriveLabel }, l => Assert.NotEmpty(l.text));

		// BuyIAP 3 asks for smallbaggems, as the log shows, and the unpaid purchase leaves both
		// the gems and the label at 0.
		Do("click IAP_M.BuyIAP 3", "wait 1");
		Assert.Contains("[Billing] purchase smallbaggems -> not paid", output.ToString());
		Assert.Equal(0, DataManager.Ins.getGems());
		Assert.Equal("0", MainMenuManager.Ins.currGemText.text);
		Do("click IAP_M.closeMenu");
		Assert.Contains("open: -", Show());
		NoErrors();
	}

	/// <summary>
	/// What a paid product gives: a bag its gems, a set its three parts worn by the hero, the promo
	/// the Witch's silver set, the Mage and its gems, and the offer closed for good.
	/// </summary>
	[Theory]
	[InlineData("mediumbaggems", 800, null, 0)]
	[InlineData("goldset", 0, "001", 0)]
	[InlineData("silverset", 0, "010", 0)]
	[InlineData("fbpromo1", 300, "010", 1)]
	public void APaidProductGivesWhatItSells(string _id, int _gems, string _part, int _mage)
	{
		Launch();
		// Rows: a bag adds gems only; a set writes its code into all three parts; the promo writes
		// the silver code, gives 300 gems and unlocks the Mage.
		StandInStore.PayForTest(_id);
		Do("wait 1");
		Assert.Equal(_gems, DataManager.Ins.getGems());
		Assert.Equal(_gems.ToString(), MainMenuManager.Ins.currGemText.text);
		foreach (string element in new[] { "Hat", "Robe", "Shirt" })
		{
			Assert.Equal(_part ?? "", DataManager.Ins.getString("Witch" + element));
		}
		Assert.Equal(_mage, DataManager.Ins.getIntValue("MageUnlocked"));
		if (_part != null)
		{
			Assert.Contains(_part == "001" ? "outfit: Witch_GoldHat, Witch_GoldRobe, Witch_GoldShirt" : "outfit: Witch_SilverHat, Witch_SilverRobe, Witch_SilverShirt", Show());
		}
		NoErrors();
	}

	[Fact]
	public void AfterAPaidBagTheGemLabelFollowsTheGemsSpent()
	{
		Launch();
		StandInStore.PayForTest("smallbaggems");
		Do("wait 1", "click UnlockablesManager.callMenu", "click UnlockablesManager.onBuyClick");
		// The small bag's gems minus the 100-gem Silver Hat leave 100, so the bag gave 200, and
		// the label follows the spend.
		Assert.Equal(100, DataManager.Ins.getGems());
		Assert.Equal("100", MainMenuManager.Ins.currGemText.text);
	}

	/// <summary>
	/// The entrance's offer comes on attempts 2 to PROMO_TIMES_TO_SHOW + 1, and never once bought.
	/// </summary>
	[Fact]
	public void ThePromoIsOfferedOnItsAttemptsAndNeverOnceBought()
	{
		Launch();
		Assert.False(PromoPopup.Ins.promoMenu.activeSelf);
		// Launch counts as attempt 1 and shows no offer. Attempts 2 to PROMO_TIMES_TO_SHOW + 1
		// show it, and the attempt after that does not.
		for (int attempt = 2; attempt <= GeneralData.PROMO_TIMES_TO_SHOW + 2; attempt++)
		{
			PromoPopup.Ins.InvokeMenu();
			Assert.Equal(attempt <= GeneralData.PROMO_TIMES_TO_SHOW + 1, PromoPopup.Ins.promoMenu.activeSelf);
			Do("click PromoPopup.onCloseClick");
		}

		// Setting the shown count back to 1 puts the next call within the showing range.
		PlayerPrefs.SetInt(DataManager.PROMO_TIMES_SHOWN, 1);
		PromoPopup.Ins.InvokeMenu();
		Assert.Contains("promo: Special offer  - Full Silver Set - Unlock Tunak - 300 Gems  $9.99", Show());
		StandInStore.PayForTest("fbpromo1");
		Assert.False(PromoPopup.Ins.promoMenu.activeSelf);
		// Once fbpromo1 is bought, even an attempt within the range shows nothing.
		PlayerPrefs.SetInt(DataManager.PROMO_TIMES_SHOWN, 1);
		PromoPopup.Ins.InvokeMenu();
		Assert.False(PromoPopup.Ins.promoMenu.activeSelf);
	}

	[Fact]
	public void InARunTwentyGemsBuyAHundredGoldAndTooFewOpenTheStore()
	{
		Launch(("GemsAmount", 30));
		StartRun();
		Assert.True(WaitUntil(() => Continue.Ins.continueMenu.activeSelf, 60f), "the continue popup never came");
		// Gold is cleared so that the continue cannot be paid and the swap menu opens.
		LevelManager.Ins.roundGold = 0;
		Do("click Continue.onPayWithGoldClick");
		Assert.Contains("gems to gold: Get 100 gold for gems?  cost 20", Show());

		// 20 of the 30 gems buy 100 gold, leaving 10.
		Do("click IAP_M.onGemsToCoinsClick");
		Assert.Equal(100, LevelManager.Ins.roundGold);
		Assert.Equal(10, DataManager.Ins.getGems());
		Assert.False(IAP_M.Ins.gemsToGoldMenu.activeSelf);

		LevelManager.Ins.roundGold = 0;
		// 10 gems are too few for the swap, so the gem store opens over the continue and
		// gems-to-gold menus, and neither gold nor gems change.
		Do("click Continue.onPayWithGoldClick", "click IAP_M.onGemsToCoinsClick");
		Assert.Contains("open: continue, gem store, gems to gold", Show());
		Assert.Equal(0, LevelManager.Ins.roundGold);
		Assert.Equal(10, DataManager.Ins.getGems());
		NoErrors();
	}
}

/// <summary>
/// The stage-jump banner.
/// </summary>
public class StageJumpTests : GameTest
{
	[Fact]
	public void TheBannerVideoStartsTheRunOnTheStageReachedEnoughTimes()
	{
		// Reaching stage 3 BASE_JUMP_UNLOCK times unlocks its banner. Stage n starts at base n +
		// 3, so stage 3 gives 6.
		Launch(("WitchStageJump3", GeneralData.BASE_JUMP_UNLOCK));
		Assert.Contains("banner: Start on Stage 3 - Base of 6 points", Show());

		Do("click SpellBaseJump.onBannerClick");
		Assert.True(WaitUntil(() => UxManager.Ins.newBaseLabel.gameObject.activeSelf), "no new base label");
		Assert.True(WaitUntil(RoundOpen), "the jumped run never started");
		Assert.Equal(3, Game.c_Level);
		Assert.Equal(6, Game.c_Base_value);
		// The run draws from the base-6 monster pool with 6 vertex buttons, the hero has 2 hearts,
		// and the stage's counter rises by one.
		Assert.Contains(LevelManager.Ins.currentEnemy, EnemyPool.Ins.enPool_Base6);
		Assert.Equal(6, BaseManager.Ins.vertexButtonList.Count(v => v.activeSelf));
		Assert.Equal(2, LevelManager.Ins.CurrentHero.life);
		Assert.False(SpellBaseJump.Ins.baseJumpActivated);
		Assert.Equal(GeneralData.BASE_JUMP_UNLOCK + 1, PlayerPrefs.GetInt("WitchStageJump3"));

		Character first = LevelManager.Ins.currentEnemy;
		TraceSpell();
		Assert.True(WaitUntil(() => first.life < first.totalLife, 2f), "the trace did not strike");
		NoErrors();
	}

	/// <summary>
	/// The banner offers the furthest stage the shown hero has reached BASE_JUMP_UNLOCK times.
	/// </summary>
	[Theory]
	[InlineData("WitchStageJump2", 4, null)]
	[InlineData("WitchStageJump2", 5, "Start on Stage 2 - Base of 5 points")]
	[InlineData("WitchStageJump5", 5, "Start on Stage 5 - Base of 8 points")]
	[InlineData("MageStageJump4", 5, null)]
	public void TheBannerOffersTheFurthestStageUnlockedByTheHero(string _key, int _count, string _banner)
	{
		// Stages 3 and 4 are one short, so each row decides the banner. Stage 2 with 4 falls short
		// and shows nothing, while with 5 it is shown. Stage 5 is the furthest and wins. A Mage
		// stage is not shown while the Witch is selected.
		Launch(("WitchStageJump3", GeneralData.BASE_JUMP_UNLOCK - 1), ("WitchStageJump4", GeneralData.BASE_JUMP_UNLOCK - 1), (_key, _count));
		if (_banner == null)
		{
			Assert.DoesNotContain("stage jump banner", Show());
		}
		else
		{
			Assert.Contains("banner: " + _banner, Show());
		}
	}

	[Fact]
	public void ChangingHeroShowsThatHerosBanner()
	{
		// The Mage's stage 4 banner shows only while the Mage is selected, and it goes away again
		// on returning to the previous hero.
		Launch(("MageStageJump4", GeneralData.BASE_JUMP_UNLOCK));
		Assert.DoesNotContain("stage jump banner", Show());
		Do("click CharacterSelection.nextChar", "wait 0.6");
		Assert.Contains("banner: Start on Stage 4 - Base of 7 points", Show());
		Do("click CharacterSelection.prevChar", "wait 0.6");
		Assert.DoesNotContain("stage jump banner", Show());
	}
}
