/// <summary>
/// The scene of the upgrades and its resource texts
/// </summary>
public class UpgradeScene : ResourceScene {

    public static UpgradeScene instance;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }
}
