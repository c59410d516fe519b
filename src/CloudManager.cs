using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Saves the player's data to the cloud store and brings it back. The callbacks get 1 when done,
/// 0 when failed.
/// </summary>
public class CloudManager : MonoBehaviour {

    public static CloudManager instance;

    private const string KEY_CLOUD = "save";
    private const string KEY_GOLD = "gold";
    // The saved integers: gems, hearts, purchases, pack counts, the G-Star flag (and hero progress)
    private static readonly string[] KEYS_INT = { "dia", "heart", "isPurchasedUnlimitedHearts", "isPassedInduce_3",
        "artifact", "artifactSlot", "scrollAbility", "scrollLimitBreak", "isGstarCouponUsed" };

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    public void save(Action<int> _callback) {
        GameManager.instance.setPlayerStat();
        Player.instance.saveEtc();

        // One key=value a line
        List<string> lines = new List<string>();
        lines.Add(KEY_GOLD + "=" + PlayerPrefs.GetFloat(KEY_GOLD).ToString("R", CultureInfo.InvariantCulture));
        foreach (string key in getKeysInt()) {
            lines.Add(key + "=" + PlayerPrefs.GetInt(key));
        }

        NPBinding.CloudServices.Save(KEY_CLOUD, string.Join("\n", lines.ToArray()), delegate (bool _isSaved) {
            _callback(_isSaved ? 1 : 0);
        });
    }

    public void load(Action<int> _callback) {
        NPBinding.CloudServices.Load(KEY_CLOUD, delegate (string _data) {
            if (_data == null) {
                _callback(0);
                return;
            }

            foreach (string line in _data.Split('\n')) {
                string[] pair = line.Split('=');
                if (pair[0] == KEY_GOLD) {
                    PlayerPrefs.SetFloat(KEY_GOLD, float.Parse(pair[1], CultureInfo.InvariantCulture));
                } else {
                    PlayerPrefs.SetInt(pair[0], int.Parse(pair[1], CultureInfo.InvariantCulture));
                }
            }
            PlayerPrefs.Save();

            // The loaded data comes into play
            GameManager.instance.loadPlayerStat();
            Player.instance.loadEtc();
            _callback(1);
        });
    }

    private List<string> getKeysInt() {
        List<string> keys = new List<string>(KEYS_INT);
        for (int i = 0; i < GameManager.HERO_COUNT; i++) {
            keys.Add(GameManager.KEY_HERO_UNLOCKED + i);
            keys.Add(GameManager.KEY_HERO_STAGE + i);
        }
        return keys;
    }
}
