/*
 * Checks the menu's weapon and map shop: locked and owned weapons with their upgrade readouts,
 * paid upgrades and their cap, buying weapons and maps, and buying ammo with coins. A purchase
 * takes two calls. The Buy call opens the confirmation panel with the matching Yes button, and the
 * Yes call pays and saves. When coins are short, a weapon, map or upgrade purchase opens the shop
 * panel instead. Prefs are written before OpenMenu so the menu reads them as it loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuShopTests : SceneTest
{
    /// <summary>
    /// A choice's lock overlay is its child named Lock, and that overlay's Button is interactable
    /// only when the item can be bought.
    /// </summary>
    private static Transform Lock(GameObject choice) => choice.transform.FindChild("Lock");

    [Theory]
    [InlineData(0, false)]
    [InlineData(5001, true)]
    public void AnUnownedWeaponIsLockedAndBuyableOnlyUpToHalfTheLevel(int xp, bool buyable)
    {
        // At 0 XP the second primary and second secondary are locked and not buyable; at 5001 XP
        // they are buyable but still locked. While an unowned weapon is shown, play and its
        // upgrade buttons stay off.
        Prefs(("XP", xp));
        MenuManager menu = OpenMenu();
        Run("MenuManager.ChangePanel 0", "MenuManager.NextPriWep", "MenuManager.NextSecWep");
        foreach (GameObject weapon in new[] { menu.primaryWeps[1], menu.secondaryWeps[1] })
            Assert.Equal((true, buyable), (Lock(weapon).gameObject.activeSelf, Lock(weapon).GetComponent<Button>().interactable));
        Assert.False(menu.toGameMode.GetComponent<Button>().interactable || menu.priASButton.interactable || menu.secDButton.interactable);
    }

    [Fact]
    public void AnOwnedWeaponIsUnlockedWithItsStatsAndNoSecondaryHasNoUpgrades()
    {
        // PriWep4 owns the fourth primary, reached by stepping back from the first. Its attack
        // level 7 and the rocket's damage level 3 fill the sliders.
        Prefs(("PriWep4", 1), ("SecWep2", 1), ("rocketD", 3));
        PlayerPrefs.SetFloat("vampirLaserAS", 7);
        MenuManager menu = OpenMenu();
        Run("MenuManager.ChangePanel 0", "MenuManager.PrevPriWep", "MenuManager.NextSecWep");
        Assert.False(Lock(menu.primaryWeps[3]).gameObject.activeSelf || Lock(menu.secondaryWeps[1]).gameObject.activeSelf);
        Assert.True(menu.toGameMode.GetComponent<Button>().interactable && menu.priASButton.interactable && menu.secASButton.interactable);
        Assert.Equal((7f, 3f), (menu.wep1AttackSlider.value, menu.wep2DamageSlider.value));
        // Stepping back to the first secondary choice, which is none, disables its upgrades and
        // sets the slider to 0.
        Run("MenuManager.PrevSecWep");
        Assert.False(menu.secASButton.interactable || menu.secDButton.interactable);
        Assert.Equal(0f, menu.wep2DamageSlider.value);
    }

    [Fact]
    public void UpgradesCostTheirPriceAndAreSaved()
    {
        Prefs(("Coin", 20000), ("Wep2", 1));
        MenuManager menu = OpenMenu();
        // Each of the four upgrades raises its level from 1 to 2 and saves it. Together they cost
        // 13000 of the 20000 coins, leaving 7000.
        Run("MenuManager.ChangePanel 0", "MenuManager.AddSpeedWep1", "MenuManager.AddDamageWep1", "MenuManager.AddSpeedWep2", "MenuManager.AddDamageWep2");
        Assert.Equal((2f, 2, 2f, 2), (PlayerPrefs.GetFloat("laserBeamAS"), Pref("laserBeamD"), PlayerPrefs.GetFloat("rocketAS"), Pref("rocketD")));
        Assert.Equal(new[] { 2f, 2f, 2f, 2f }, new[] { menu.wep1AttackSlider, menu.wep1DamageSlider, menu.wep2AttackSlider, menu.wep2DamageSlider }.Select(s => s.value));
        Assert.Equal(("Coins : 7000", 7000), (menu.coinText.text, Pref("Coin")));
    }

    [Fact]
    public void AnUpgradeStopsAt20AndTooFewCoinsOpenTheShop()
    {
        Prefs(("Coin", 4000), ("laserBeamD", 20));
        PlayerPrefs.SetFloat("laserBeamAS", 20);
        MenuManager menu = OpenMenu();
        // At level 20 both upgrades do nothing, charge nothing and do not open the shop. The
        // secondary damage upgrade costs more than the 4000 coins, so it opens the shop.
        Run("MenuManager.ChangePanel 0", "MenuManager.AddSpeedWep1", "MenuManager.AddDamageWep1");
        Assert.Equal((20f, 20, 4000), (PlayerPrefs.GetFloat("laserBeamAS"), Pref("laserBeamD"), Pref("Coin")));
        Assert.False(menu.shopPanel.activeSelf);
        Run("MenuManager.AddDamageWep2");
        Assert.True(menu.shopPanel.activeSelf);
    }

    [Fact]
    public void BuyingAWeaponAsksThenUnlocksItAndPays()
    {
        Prefs(("Coin", 10000), ("XP", 5001));
        MenuManager menu = OpenMenu();
        // The 4000 primary buy shows the confirmation with only the primary Yes button. Confirming
        // it and then a 5000 secondary leaves 10000 - 4000 - 5000 = 1000 coins, with both weapons
        // saved as owned.
        Run("MenuManager.ChangePanel 0", "MenuManager.NextPriWep", "MenuManager.BuyPrimaryWeapon 4000");
        Assert.True(menu.areYouSurePanel.activeSelf && menu.primaryBuyButton.activeSelf && !menu.secondaryBuyButton.activeSelf);
        Assert.Equal("Are you sure to buy for 4000 coins?", menu.confirmationtext.text);
        Run("MenuManager.YesForPrimaryWeapon", "MenuManager.NextSecWep", "MenuManager.BuySecondaryWeapon 5000");
        Assert.True(menu.secondaryBuyButton.activeSelf && !menu.primaryBuyButton.activeSelf);
        Run("MenuManager.YesForSecondaryWeapon");
        Assert.Equal((1, 1, 1000, "Coins : 1000"), (Pref("PriWep2"), Pref("SecWep2"), Pref("Coin"), menu.coinText.text));
        Assert.False(menu.areYouSurePanel.activeSelf || Lock(menu.primaryWeps[1]).gameObject.activeSelf || Lock(menu.secondaryWeps[1]).gameObject.activeSelf);
        // The next primary costs 4000 with only 1000 coins left, so the shop opens and no
        // confirmation appears.
        Run("MenuManager.NextPriWep", "MenuManager.BuyPrimaryWeapon 4000");
        Assert.True(menu.shopPanel.activeSelf && !menu.areYouSurePanel.activeSelf);
    }

    [Fact]
    public void MapsPastTheUnlockedOnesAreLockedAndTheNextOneCanBeBought()
    {
        Prefs(("Coin", 5000));
        MenuManager menu = OpenMenu();
        // Stepping back from the first map wraps to the last one, which is locked and not buyable.
        // Play is off on any locked map.
        Run("MenuManager.ChangePanel 1", "MenuManager.PrevMap");
        Assert.Equal((true, false, false), (Lock(menu.maps[3]).gameObject.activeSelf, Lock(menu.maps[3]).GetComponent<Button>().interactable, menu.playButton.interactable));
        // Two steps forward reach the second map, which is unlocked at the start, so play is
        // allowed. The third map is locked but buyable.
        Run("MenuManager.NextMap", "MenuManager.NextMap");
        Assert.True(menu.playButton.interactable);
        Run("MenuManager.NextMap");
        Assert.Equal((true, true, false), (Lock(menu.maps[2]).gameObject.activeSelf, Lock(menu.maps[2]).GetComponent<Button>().interactable, menu.playButton.interactable));
        Run("MenuManager.BuyMap 3000");
        Assert.True(menu.mapBuyButton.activeSelf);
        // Confirming pays 3000 of the 5000 coins and raises UnlockedMaps to 3, unlocking the third
        // map. A second 3000 buy with 2000 coins left opens the shop.
        Run("MenuManager.YesForMap");
        Assert.Equal((3, 2000, false, true), (Pref("UnlockedMaps"), Pref("Coin"), Lock(menu.maps[2]).gameObject.activeSelf, menu.playButton.interactable));
        Run("MenuManager.BuyMap 3000");
        Assert.True(menu.shopPanel.activeSelf);
    }

    [Fact]
    public void AmmoIsBoughtForCoinsOrRefused()
    {
        Prefs(("Coin", 5000));
        MenuManager menu = OpenMenu();
        // AddAmmo sets the pending amount and CoinAmmo the price shown in the confirmation.
        // Confirming adds 500 to the starting 1000 ammo and takes 1000 of the 5000 coins.
        Run("MenuManager.AddAmmo 500", "MenuManager.CoinAmmo 1000");
        Assert.True(menu.areYouSurePanel.activeSelf && menu.ammoBuyButton.activeSelf && menu.ammoBuyButton.GetComponent<Button>().interactable);
        Assert.Equal("Would you like to buy 500 ammo for 1000 Coins?", menu.confirmationtext.text);
        Run("MenuManager.YesAtConfirm");
        Assert.Equal(("Ammo : 1500", "Coins : 4000", 1500, 4000), (menu.ammotext.text, menu.coinText.text, Pref("Ammo"), Pref("Coin")));
        // An unaffordable price keeps the panel open but shows Not enough coin and disables its
        // Yes button. No closes the panel and clears the pending amount to 0.
        Run("MenuManager.AddAmmo 100", "MenuManager.CoinAmmo 100000");
        Assert.Equal(("Not enough coin", false), (menu.confirmationtext.text, menu.ammoBuyButton.GetComponent<Button>().interactable));
        Run("MenuManager.NoAtConfirm");
        Assert.Equal((false, "0"), (menu.areYouSurePanel.activeSelf, Get("MenuManager.preAmmo")));
    }

    [Fact]
    public void BoughtCoinsPayForInfinityAmmo()
    {
        MenuManager menu = OpenMenu();
        Run("MenuManager.BuyCoinInShop 150000");
        Assert.Equal(("Coins : 150000", 150000), (menu.coinText.text, Pref("Coin")));
        // A pending amount of 0 stands for infinity ammo in the confirmation text. Confirming
        // after BuyInfinityAmmo charges 100000 of the 150000 coins and disables the infinity
        // button.
        Run("MenuManager.AddAmmo 0", "MenuManager.CoinAmmo 100000");
        Assert.Equal("Would you like to buy infinity ammo for 100000 Coins?", menu.confirmationtext.text);
        Run("MenuManager.BuyInfinityAmmo", "MenuManager.YesAtConfirm");
        Assert.Equal(("Ammo : Infinity", false, 50000), (menu.ammotext.text, menu.infinityAmmoButton.interactable, Pref("Coin")));
    }
}
