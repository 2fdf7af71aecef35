/*
 * Swaps the play and tutorial button sprites by the saved language: French when Save.Lang() equals
 * Languages.FR, English for any other value. It runs at Start and again each time
 * OptionsUIManager.OnValidate fires while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgLangManager : MonoBehaviour {
    public Image playBtnImg;
    public Image tutorialBtnImg;

    public Sprite playBtnEn;
    public Sprite playBtnFr;
    public Sprite tutorialBtnEn;
    public Sprite tutorialBtnFr;

	// Use this for initialization
	void Start () {
        Translate();
	}
    void OnEnable () {
        OptionsUIManager.OnValidate += QuitOptions;
    }
    
    void OnDisable(){
        OptionsUIManager.OnValidate -= QuitOptions;
    }

    private void QuitOptions () {
        Translate();
    }

    private void Translate () {
        if(Save.Lang() == (int)Languages.FR)
        {
            playBtnImg.sprite = playBtnFr;
            tutorialBtnImg.sprite = tutorialBtnFr;
        }
        else
        {
            playBtnImg.sprite = playBtnEn;
            tutorialBtnImg.sprite = tutorialBtnEn;
        }
	}
}
