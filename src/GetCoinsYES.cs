using UnityEngine;

public class GetCoinsYES : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    void OnClick()
    {
        MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance ().CloseDialog ();

		// The dialog is closed before the gold corn purchase starts, so nothing from the prompt
		// stays open during it.
		MessageWindow.GetInstance ().PurchaseGoldCorns ();
    }
}
