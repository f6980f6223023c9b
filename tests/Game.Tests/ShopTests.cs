/*
 * Plays the shop through GameProcess command scripts and asserts on labels in the printed screens.
 * The tests cover buying and equipping guns, clothes and horses, refilling ammo and blood vials,
 * opening and refreshing chests, upgrading guns, and the VIP and free-gold buttons. InMenuShop and
 * InGame add the route to the shop or to the playing screen. Play adds quit and splits the output
 * into screens. ListRow cuts one item's lines out of a screen, so an assert cannot match a
 * neighbouring row.
 */
using System;
using System.Collections.Generic;
using Xunit;

// The shop (equipment) window, opened from the main menu and from the playing screen, through the host.
public class ShopTests
{
    /// <summary>
    /// Tabs prefixes the tab buttons. A row's buttons are reached by appending /buttonBuy or
    /// /buttonEquip to Row.
    /// </summary>
    const string Tabs = "UI_Shop/uiEquipmentList/";
    const string Row = "UI_Shop/uiEquipmentList/uiGrid/ShopItemPrefab(Clone)";

    // A save past the tutorial, with more whole-number values (key, value...).
    // The menu's Store button (the shop on its Clothes tab), then the commands; the screens printed.
    static string[] InMenuShop(GameProcess game, params string[] commands)
    {
        return Play(game, new[] { "wait 10", "click buttonStore", "wait 1" }, commands);
    }

    // The playing screen of a started game, then the commands.
    static string[] InGame(GameProcess game, params string[] commands)
    {
        // The seven-day window is closed before Start is clicked, and the VIP window that shows on
        // entering is closed before the test's own commands run.
        return Play(game, new[] { "wait 10", "click UI_SevenDaily/buttonClose", "click buttonStart", "wait 15",
            "click UI_VipWindow/buttonBack", "wait 1" }, commands);
    }

    static string[] Play(GameProcess game, string[] before, string[] commands)
    {
        // The list is built from a copy of before, so the caller's array is left unchanged. The
        // final quit ends the process.
        List<string> all = new List<string>(before);
        all.AddRange(commands);
        all.Add("quit");
        // Element 0 is the output before the first dump, so callers read their first screen at
        // index 1.
        return game.Run(all.ToArray()).Split("scene: ");
    }

    // What one row of the list shows: from its name to the next row.
    static string ListRow(string screen, string name)
    {
        // Matching the whole label line, newline included, keeps a name from matching a longer
        // name that begins with it.
        int start = screen.IndexOf("labelName: " + name + "\n", StringComparison.Ordinal);
        Assert.True(start >= 0, name + " is not listed");
        // The row ends at the start of the line holding the next row's buttonBack, or at the end
        // of the screen if there is none. For example, with start 100 and buttonBack found at 250
        // on a line beginning after a newline at 240, the row is characters 100 to 239.
        int end = screen.IndexOf("ShopItemPrefab(Clone)/buttonBack", start, StringComparison.Ordinal);
        end = end < 0 ? screen.Length : screen.LastIndexOf('\n', end);
        return screen.Substring(start, end - start);
    }

    [Fact]
    public void BuyingAGunCostsItsPriceAndShowsItOwnedAndWithoutTheGoldTheStoreOpens()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = InMenuShop(game, "click " + Tabs + "buttonGun", "wait 1", "screen",
                "click " + Row + "/buttonBuy", "wait 1", "screen",
                "click " + Row + "/buttonBuy", "wait 1", "screen");
            // Navy costs 1000, all the save's gold, so the first Buy leaves 0. With no gold, the
            // second Buy opens UI_Store instead, and Scout still offers Buy.
            Assert.Contains("labelMoney: 1000", ListRow(screens[1], "Navy"));
            Assert.Contains("labelGold: 1000", screens[1]);

            Assert.Contains("labelGold: 0", screens[2]);
            Assert.Contains("buttonEquip", ListRow(screens[2], "Navy"));
            Assert.DoesNotContain("buttonBuy", ListRow(screens[2], "Navy"));

            Assert.Contains("window UI_Store", screens[3]);
            Assert.Contains("buttonBuy", ListRow(screens[3], "Scout"));
            Assert.Contains("labelGold: 0", screens[3]);
        }
    }

    [Fact]
    public void EquippingAGunFromTheWeaponListChangesThePlayingScreensWeaponAndBackReturnsToIt()
    {
        // The extra key and value change the save to 5000 gold, so the 1000 spent leaves 4000 on
        // the playing screen.
        using (GameProcess game = GameProcess.AfterTutorial("Gold", 5000))
        {
            string[] screens = InGame(game, "screen", "click weaponList2/MyOnclick", "wait 1",
                "click " + Row + "/buttonBuy", "wait 1", "click " + Row + "/buttonEquip", "wait 1",
                "click uiBackMoneyBlood/buttonBack", "wait 1", "screen");
            // Before the purchase the playing screen shows Gun_01. After Equip and Back it shows
            // Gun_02 with the shop closed.
            Assert.Contains("sprite uiSprite: Gun_01", screens[1]);
            Assert.DoesNotContain("Gun_02", screens[1]);
            Assert.Contains("window UI_PlayingUI", screens[2]);
            Assert.DoesNotContain("window UI_Shop", screens[2]);
            Assert.Contains("sprite uiSprite: Gun_02", screens[2]);
            Assert.Contains("labelGold: 4000", screens[2]);
        }
    }

    [Fact]
    public void ClothesAreBoughtAndWornAndTheDefenceGoesUp()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = InMenuShop(game, "screen", "click " + Row + "/buttonBuy", "wait 1",
                "click " + Row + "/buttonEquip", "wait 1", "screen", "click uiBackMoneyBlood/buttonBack", "wait 1", "screen");
            // The purchase takes all 1000 gold and wearing it raises defence from 9 to 11. The
            // worn hat's row then shows no button, while Ranch Hat offers Equip.
            Assert.Contains("label lDefence: 9", screens[1]);
            Assert.Contains("buttonBuy", ListRow(screens[1], "Drifter Hat"));

            Assert.Contains("labelGold: 0", screens[2]);
            Assert.Contains("label lDefence: 11", screens[2]);
            Assert.DoesNotContain("button", ListRow(screens[2], "Drifter Hat"));
            Assert.Contains("buttonEquip", ListRow(screens[2], "Ranch Hat"));

            Assert.Contains("window UI_MainMenu", screens[3]);
            Assert.DoesNotContain("window UI_Shop", screens[3]);
        }
    }

    [Fact]
    public void AHorseIsBoughtAndRidden()
    {
        using (GameProcess game = GameProcess.AfterTutorial("Gold", 5000))
        {
            string[] screens = InMenuShop(game, "click " + Tabs + "buttonHorse", "wait 1", "screen",
                "click " + Row + "/buttonBuy", "wait 1", "click " + Row + "/buttonEquip", "wait 1", "screen");
            // Brownie is ridden at first. Blackie costs 3000 of the 5000, and riding it shows 140
            // blood.
            Assert.Contains("lName: Brownie", screens[1]);
            Assert.Contains("labelMoney: 3000", ListRow(screens[1], "Blackie"));

            Assert.Contains("labelGold: 2000", screens[2]);
            Assert.Contains("lName: Blackie", screens[2]);
            Assert.Contains("lBlood: 140", screens[2]);
            Assert.Contains("buttonEquip", ListRow(screens[2], "Brownie"));
        }
    }

    [Fact]
    public void AmmoFillsUpToTheBagAtAPartPriceThenTheBagIsFull()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = InGame(game, "click uiBackMoneyBlood/buttonBloodAdd", "wait 1", "screen",
                "click " + Row + "/buttonBuy", "wait 1", "screen",
                "click " + Row + "/buttonBuy", "wait 1", "click " + Row + "/buttonBuy", "wait 1", "screen",
                "click uiBackMoneyBlood/buttonBack", "wait 1", "screen");
            // Ammo starts at 30 of 60. One Buy adds 20 for 100 gold. The next fills only the
            // missing 10 for 50, the same rate per bullet. The third Buy, on a full bag, costs
            // nothing and shows the hint window.
            Assert.Contains("lTypeName: 供给品", screens[1]);
            Assert.Contains("lCurNum: 30", screens[1]);
            Assert.Contains("lMaxNum: 60", screens[1]);

            Assert.Contains("lCurNum: 50", screens[2]);
            Assert.Contains("labelGold: 900", screens[2]);

            Assert.Contains("lCurNum: 60", screens[3]);
            Assert.Contains("labelGold: 850", screens[3]);
            Assert.Contains("window uiWordHints", screens[3]);

            Assert.Contains("window UI_PlayingUI", screens[4]);
            Assert.Contains("labelSumBullets: 60", screens[4]);
        }
    }

    [Fact]
    public void ABloodVialIsBoughtUpToTheBag()
    {
        // MinBloodCurNum 4 starts the vials at 4 of 5, so one Buy for 100 fills the bag. The
        // second Buy, on a full bag, leaves the gold at 900 and raises the hint.
        using (GameProcess game = GameProcess.AfterTutorial("MinBloodCurNum", 4))
        {
            string[] screens = InMenuShop(game, "click " + Tabs + "buttonSupplies", "wait 1",
                "click " + Row + "[1]/buttonBuy", "wait 1", "screen", "click " + Row + "[1]/buttonBuy", "wait 1", "screen",
                "wait 4", "screen");
            Assert.Contains("lCurNum: 5", screens[1]);
            Assert.Contains("lMaxNum: 5", screens[1]);
            Assert.Contains("labelGold: 900", screens[1]);

            Assert.Contains("lCurNum: 5", screens[2]);
            Assert.Contains("labelGold: 900", screens[2]);
            Assert.Contains("window uiWordHints", screens[2]);
            // the bag-full hint hides once its tween has played back
            Assert.DoesNotContain("window uiWordHints", screens[3]);
        }
    }

    [Fact]
    public void AChestIsPaidForOpensAndGivesAReward()
    {
        using (GameProcess game = GameProcess.AfterTutorial("Gold", 5000))
        {
            string[] screens = InMenuShop(game, "click " + Tabs + "buttonBox", "wait 1", "screen",
                "click " + Row + "/buttonBuy", "wait 1", "screen", "wait 3", "screen");
            // The chest costs 500. A second after buying there is no title yet, and three seconds
            // later the reward window names the chest and an item. Gold is only checked to differ
            // from 5000.
            Assert.Contains("labelMoney: 500", ListRow(screens[1], "Wooden Chest"));
            Assert.DoesNotContain("lTitle", screens[2]);
            Assert.Contains("lTitle: 木宝箱", screens[3]);
            Assert.Contains("lItemName: ", screens[3]);
            Assert.Contains("uiBoxGet/objectReward", screens[3]);
            Assert.DoesNotContain("labelGold: 5000", screens[3]);
        }
    }

    [Fact]
    public void RefreshingAChestCostsTwoAStartedHourOfItsCooldown()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = InMenuShop(game, "click " + Tabs + "buttonBox", "wait 1", "screen",
                "click UI_Shop/uiBoxInfo/buttonRefresh", "wait 1", "screen");
            // 8 gold is two per started hour of cooldown, which makes four started hours here. It
            // is taken from the 1000 gold.
            Assert.Contains("lRefreshCost: 8", screens[1]);
            Assert.Contains("labelGold: 992", screens[2]);
        }
    }

    [Fact]
    public void UpgradingAGunTakesItsPriceAndGunPartsAndRaisesItsLevel()
    {
        using (GameProcess game = GameProcess.AfterTutorial("GunPart1", 10))
        {
            string[] screens = InMenuShop(game, "click " + Tabs + "buttonGun", "wait 1",
                "click UI_Shop/uiPentagon/buttonUpgrade", "wait 1", "screen",
                "click uiUpgrade/buttonUpgrade", "wait 1", "screen", "click uiUpgrade/buttonUpgrade", "wait 1", "screen");
            // Level 1 to 2 costs 200 gold and 5 parts and raises power from 10 to 11. Of the 10
            // parts the save gives, 5 remain.
            Assert.Contains("labelCurLevel: 等级 1", screens[1]);
            Assert.Contains("labelPrice: 200", screens[1]);
            Assert.Contains("labelNeedNum: 5", screens[1]);
            Assert.Contains("labelPowerBefore: 10", screens[1]);
            Assert.Contains("labelPowerAfter: 11", screens[1]);

            Assert.Contains("labelCurLevel: 等级 2", screens[2]);
            Assert.Contains("labelGold: 800", screens[2]);
            Assert.Contains("labelHaveNum: 5", screens[2]);

            // 15 parts needed, 5 left: no upgrade.
            Assert.Contains("labelCurLevel: 等级 2", screens[3]);
            Assert.Contains("labelGold: 800", screens[3]);
        }
    }

    [Fact]
    public void TheFreeGoldVideoShowsNoAdAndAddsNothing()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = InMenuShop(game, "click UI_Shop/btUnityAds", "wait 2", "screen");
            Assert.Contains("labelGold: 1000", screens[1]);
            Assert.DoesNotContain("uiUnityAdsGet", screens[1]);
        }
    }

    [Fact]
    public void TheVipButtonOpensTheVipWindow()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = InMenuShop(game, "click UI_Shop/btVip", "wait 1", "screen",
                "click UI_VipWindow/buttonBack", "wait 1", "screen");
            Assert.Contains("window UI_VipWindow", screens[1]);
            // The VIP window opens over the shop at level 0, and its Back leaves the shop showing.
            Assert.Contains("labelLevel: VIP 0", screens[1]);
            Assert.DoesNotContain("window UI_VipWindow", screens[2]);
            Assert.Contains("window UI_Shop", screens[2]);
        }
    }

    // A VIP point for every 200 gold spent: the Navy's 1000 gold gives 5.
    [Fact]
    public void SpendingGoldRaisesTheVipPoints()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = InMenuShop(game, "click " + Tabs + "buttonGun", "wait 1", "click " + Row + "/buttonBuy", "wait 1",
                "click UI_Shop/btVip", "wait 1", "screen");
            Assert.Contains("label labelPoints: 5/250", screens[1]);
        }
    }
}
