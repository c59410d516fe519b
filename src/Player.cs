using UnityEngine;

/// <summary>
/// The player's gems, hearts and purchases, saved to PlayerPrefs
/// </summary>
public class Player : MonoBehaviour {

    public static Player instance;

    [HideInInspector]
    public int dia;
    [HideInInspector]
    public int heart;
    // Ads removed
    [HideInInspector]
    public bool isPassedInduce_3;
    [HideInInspector]
    public bool isPurchasedUnlimitedHearts;
    // What the packs grant besides gems; nothing here spends them.
    [HideInInspector]
    public int artifact, artifactSlot, scrollAbility, scrollLimitBreak;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    public void loadEtc() {
        dia = PlayerPrefs.GetInt("dia");
        heart = PlayerPrefs.GetInt("heart");
        isPassedInduce_3 = PlayerPrefs.GetInt("isPassedInduce_3") == 1;
        isPurchasedUnlimitedHearts = PlayerPrefs.GetInt("isPurchasedUnlimitedHearts") == 1;
        artifact = PlayerPrefs.GetInt("artifact");
        artifactSlot = PlayerPrefs.GetInt("artifactSlot");
        scrollAbility = PlayerPrefs.GetInt("scrollAbility");
        scrollLimitBreak = PlayerPrefs.GetInt("scrollLimitBreak");
    }

    public void saveEtc() {
        PlayerPrefs.SetInt("dia", dia);
        PlayerPrefs.SetInt("heart", heart);
        PlayerPrefs.SetInt("isPassedInduce_3", isPassedInduce_3 ? 1 : 0);
        PlayerPrefs.SetInt("isPurchasedUnlimitedHearts", isPurchasedUnlimitedHearts ? 1 : 0);
        PlayerPrefs.SetInt("artifact", artifact);
        PlayerPrefs.SetInt("artifactSlot", artifactSlot);
        PlayerPrefs.SetInt("scrollAbility", scrollAbility);
        PlayerPrefs.SetInt("scrollLimitBreak", scrollLimitBreak);
    }
}
