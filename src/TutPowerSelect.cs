/*
 * Runs the boost-selection tutorial step. Selecting puts a boost in the slot and shows its
 * description along with the play controls. Play sends StartTutorial2 up the hierarchy.
 */
using UnityEngine;

public class TutPowerSelect : MonoBehaviour
{
    public UILabel infoText;

    public GameObject selSprite;
    public GameObject powerButton;
    public GameObject playButton;
    public GameObject arrow;

    void OnEnable()
    {
        // The generic prompt is shown only before a boost is chosen, because choosing one turns
        // the play button on.
        if(!playButton.activeSelf)
            infoText.text = LanguagePack.GetTranslatedString("TID_SELECT_BOOSTS");
    }

    void PutInSlot(int i)
    {
        // Slot numbers start at 1 but text IDs start at 0, so slot 1 reads TID_BOOST_DESC_0.
        infoText.text = LanguagePack.GetTranslatedString("TID_BOOST_DESC_" + (i - 1));
        selSprite.SetActive(true);
        powerButton.SetActive(true);
        playButton.SetActive(true);
        arrow.SetActive(false);
    }

    void Select1()
    {
        PutInSlot(1);
    }

    void Play()
    {
        SendMessageUpwards("StartTutorial2");
    }
}
