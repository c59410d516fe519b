using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A scene that shows the player's gems and gold
/// </summary>
public class ResourceScene : MonoBehaviour {

    [SerializeField]
    private Text txtDia;
    [SerializeField]
    private Text txtGold;

    public void updateResource() {
        txtDia.text = GameManager.instance.numString(Player.instance.dia);
        txtGold.text = GameManager.instance.numString(GameManager.instance.gold);
    }
}
