/*
 * Sets the sibling label once, at Start, to the translation of the stringID chosen in the
 * inspector.
 */
using UnityEngine;

public class SetLabelText : MonoBehaviour
{
	public string stringID;

	private UILabel label;

	private void Awake()
	{
		label = GetComponent<UILabel>();
	}

	private void Start()
	{
		label.text = LanguagePack.GetTranslatedString(stringID);
	}
}
