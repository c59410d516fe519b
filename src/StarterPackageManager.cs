using UnityEngine;

/// <summary>
/// Grants the packs (entries 488-490) and the G-Star hero
/// </summary>
public class StarterPackageManager : MonoBehaviour {

    public static StarterPackageManager instance;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    // 200 gems, no ads, 3 artifacts
    public void confirmed_starterPack() {
        Player.instance.dia += 200;
        Player.instance.isPassedInduce_3 = true;
        Player.instance.artifact += 3;
        confirmed(LanguageManager.TEXTKEY.popup_starterPack_name_starter);
    }

    // 1,000 gems, no ads, unlimited hearts, 5 artifact slots
    public void Confirmed_powerPack() {
        Player.instance.dia += 1000;
        Player.instance.isPassedInduce_3 = true;
        Player.instance.heart = 999;
        Player.instance.isPurchasedUnlimitedHearts = true;
        Player.instance.artifactSlot += 5;
        confirmed(LanguageManager.TEXTKEY.popup_starterPack_name_power);
    }

    // 6,000 gems, no ads, 6 ability scrolls, 6 limit break scrolls
    public void Confirmed_unleashedPack() {
        Player.instance.dia += 6000;
        Player.instance.isPassedInduce_3 = true;
        Player.instance.scrollAbility += 6;
        Player.instance.scrollLimitBreak += 6;
        confirmed(LanguageManager.TEXTKEY.popup_starterPack_name_unleashed);
    }

    // The G-Star coupon unlocks the last hero (entry 99), once on this device.
    public void Confirmed_gStar() {
        int hero = GameManager.HERO_COUNT - 1;
        PlayerPrefs.SetInt(GameManager.KEY_HERO_UNLOCKED + hero, 1);
        GameManager.instance.isGstarCouponUsed = true;
        GameManager.instance.setPlayerStat();
        PlayerPrefs.Save();

        string name = LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_name_first + hero);
        GameManager.instance.showMessagePopup(Str.New(name, LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_resultCoupon_heroUnlocked)), 2f);
    }

    private void confirmed(LanguageManager.TEXTKEY _name) {
        Player.instance.saveEtc();
        PlayerPrefs.Save();

        string purchased = LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_starterPack_purchased);
        GameManager.instance.showMessagePopup(string.Format(purchased, LanguageManager.instance.getText(_name)), 2f);
    }
}
