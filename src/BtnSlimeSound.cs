/*
 * Button that switches ARGame to slime sound NUM and toggles its own Tab highlight.
 */
using UnityEngine;

public class BtnSlimeSound : MonoBehaviour 
{
    public int NUM;

    void OnClick()
    {
        ARGame.Instance.ChangeSlimeSound(NUM);
    }

    public void SetActiveSoundIcon(bool _isActive)
    {
		this.GetComponent<Tab>().TabSetActive(_isActive);
    }
}
