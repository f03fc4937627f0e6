/*
 * Puts one randomly chosen translated tip on the sibling label at startup.
 */
using System;
using UnityEngine;

public class SetLabelRandomTip : MonoBehaviour
{
	private const int tipsCount = 18;

	private UILabel label;

	private void Awake()
	{
		label = GetComponent<UILabel>();
	}

	private void Start()
	{
		// Integer Range excludes 19, giving TID_TIP_1 through TID_TIP_18.
		label.text = LanguagePack.GetTranslatedString("TID_TIP_" + UnityEngine.Random.Range(1, 19));
	}
}
