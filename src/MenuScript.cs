using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu. Once a game starts or continues, none of its buttons takes input.
/// </summary>
public class MenuScript : MonoBehaviour
{
    public void DisableAllMainMenuButtons()
    {
        foreach (Button MenuButton in GetComponentsInChildren<Button>(true))
        {
            MenuButton.interactable = false;
        }
    }
}
