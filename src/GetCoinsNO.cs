using UnityEngine;

public class GetCoinsNO : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Declines the coin offer: plays the click sound, closes the dialog without buying anything
    /// and goes back to the main menu.
    /// </summary>
    void OnClick()
    {
        MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance ().CloseDialog ();
		UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_MAIN_MENU);
    }
}
