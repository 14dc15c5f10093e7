/*
 * Holds the UI references of one shop entry; Trigger_DisableDisablePanel hides the entry's disable
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{

	public Image itemIcon;
	public Button selectButton;
	public Image blackCover;
	public GameObject disablePanel;
	public Animator animator;

	public void Trigger_DisableDisablePanel ()
	{
		disablePanel.SetActive (false);
	}
}
