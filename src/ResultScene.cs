/// <summary>
/// The scene of the results and its resource texts
/// </summary>
public class ResultScene : ResourceScene {

    public static ResultScene instance;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }
}
