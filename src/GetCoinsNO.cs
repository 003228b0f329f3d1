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
    /// Declines the coin offer: plays the click sound and closes the dialog without buying
    /// anything.
    /// </summary>
    void OnClick()
    {
        MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance ().CloseDialog ();
    }
}
