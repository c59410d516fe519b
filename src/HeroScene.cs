/// <summary>
/// The scene of the hero selection and its resource texts
/// </summary>
public class HeroScene : ResourceScene {

    public static HeroScene instance;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }
}
