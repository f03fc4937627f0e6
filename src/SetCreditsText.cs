/*
 * Fills the sibling label once with the translated credits string at startup.
 */
using UnityEngine;

public class SetCreditsText : MonoBehaviour
{
	private UILabel label;

	private void Awake()
	{
		label = GetComponent<UILabel>();
	}

	private void Start()
	{
		label.text = LanguagePack.GetTranslatedString("TID_CREDITS_IOS");
	}
}
