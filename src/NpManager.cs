using System;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// The device's game services: sign-in, achievements and leaderboard
/// </summary>
public class NpManager : MonoBehaviour {

    public static NpManager instance;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    public bool checkSignedIn() {
        return NPBinding.GameServices.IsSignedIn();
    }

    public void signIn(Action<bool> _callback) {
        NPBinding.GameServices.SignIn(_callback);
    }

    public void openAchievement() {
        NPBinding.GameServices.ShowAchievementsUI();
    }

    public void openLeaderboard() {
        NPBinding.GameServices.ShowLeaderboardUI();
    }
}
