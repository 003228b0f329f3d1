using UnityEngine;
//
//choose character interface
//
public class CharacterChooseButton : MonoBehaviour {
	
    /// <summary>
    /// Empty handler; clicking does nothing.
    /// </summary>
    void    OnClick()
    {
       
    }
	
}
