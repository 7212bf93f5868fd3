using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level button of the map; its click picks the level, then opens the garage.
/// </summary>
public class ButtonLevel : MonoBehaviour
{
    public Button btn;
    public Text LevelText;
    public Image img;

    public void Set(int index, MenuController menu)
    {
        LevelText.text = (index + 1).ToString();
        btn.onClick.AddListener(() =>
        {
            menu.LoadLevel(index);
            menu.OnLevelButtonClick();
        });
    }
}
