using UnityEngine;

/// <summary>
/// The monsters' rewards
/// </summary>
public class Monster : MonoBehaviour {

    public static Monster instance;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    // The bounty grows with the stage: stage 10 gives 12.4.
    public float calculateRewardBounty(int _stage) {
        return _stage * 1.24f;
    }
}
