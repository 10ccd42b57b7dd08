/*
 * Runs a level's opening dialogue as a short cutscene. After a three-second loading delay it hides
 * the gameplay UI, then shows one localized line at a time through TypeWriterEffect, which reveals
 * the Next button once typing ends. Each Next press moves the camera, replays the panel animations
 * and types the following line. Line keys are chosen from the saved LevelSelected value and the
 * current step in Counter. Once the steps in Text run out, it restores the hidden UI, hands
 * control to the tutorial and gameplay, and deactivates the dialogue's grandparent object.
 */
using Crosstales.RTVoice;
using Crosstales.RTVoice.Demo;
using UnityEngine;
using UnityEngine.UI;

public class DialogueHandling : MonoBehaviour
{
    public GameObject ImageObj;
    public GameObject TextObj;
    public GameObject NextButtonObj;
    public GameObject HeadingObj;
    public GameObject CameraObjPos;
    public GameObject ControlFreakCanvas;

    /// <summary>
    /// Only the length of this array shapes the dialogue. Each entry is overwritten with a
    /// localized string when its step is shown, so the number of entries sets how many steps play.
    /// </summary>
    public string[] Text;
    /// <summary>
    /// Index into Text of the step on screen. AfterNextLocalization also reads it to pick a key for
    /// levels 3 and 4.
    /// </summary>
    [HideInInspector]
    public int Counter;
    TypeWriterEffect typeWriter;
    /// <summary>
    /// Gameplay UI hidden while the dialogue plays and restored at its end. Objects named
    /// MiniMapCanvas2D and RCCCanvas are faded by alpha rather than deactivated.
    /// </summary>
    public GameObject[] ObjectWhichYouWantToDisable;
    bool Write = true;
    public Sprite OkTexture;
    public LayerMask Everything;
    public LayerMask Nothing;
    public GameObject Loading;

    void Awake()
    {
        // The control canvas stays invisible and ignores touches until the final branch of
        // NextButton turns both back on.
        ControlFreakCanvas.GetComponentInChildren<GraphicRaycaster>().enabled = false;
        ControlFreakCanvas.GetComponentInChildren<CanvasGroup>().alpha = 0;
    }
    void Start()
    {
        // The first child stays hidden while Loading is shown. AfterLoading swaps the two after
        // three seconds.
        Invoke("AfterLoading", 3f);
        transform.GetChild(0).gameObject.SetActive(false);
    }

    void AfterLoading()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        Loading.gameObject.SetActive(false);
        
        for (int i = 0; i < ObjectWhichYouWantToDisable.Length; i++)
        {
            // The minimap is hidden by alpha, so its object stays active.
            if(ObjectWhichYouWantToDisable[i].gameObject.name == "MiniMapCanvas2D"){
                
                ObjectWhichYouWantToDisable[i].GetComponent<CanvasGroup>().alpha = 0;
            }else if(ObjectWhichYouWantToDisable[i].gameObject.name == "RCCCanvas"){
                // Only the five named driving controls go transparent. Other children of this
                // canvas keep their look.
                for (int j = 0; j < ObjectWhichYouWantToDisable[i].transform.childCount; ++j)
                { 
                    if (ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Gas" || ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Brake" || 
                        ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Right" || ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Left" || ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Steering Wheel")
                    { 
                        Color color = ObjectWhichYouWantToDisable[i].transform.GetChild(j).GetComponent<Image>().color;
                        color.a = 0;
                        ObjectWhichYouWantToDisable[i].transform.GetChild(j).GetComponent<Image>().color = color;
                    } 
                }
            }
            else
            { 
                ObjectWhichYouWantToDisable[i].gameObject.SetActive(false);
            }
        }
        OnAnimation();
        // NextButton uses typeWriter without fetching it, so this assignment has to happen before
        // the first press.
        typeWriter = GetComponent<TypeWriterEffect>();
        // The first step takes its key from BeforeNextLocalization. Every later step uses
        // AfterNextLocalization.
        Text[Counter] = BeforeNextLocalization();
        typeWriter.ShowText(Text[Counter],TextObj.GetComponent<Text>());
        StringForSpeaking();
    }
    public void StringForSpeaking()
    {
        // Speech is produced only for English. Other languages get the typed text without a voice.
        if (Localize.currentLanguage == "English")
        {
            Speaker.Speak(Text[Counter], null, null, true);
        }
    }
    public void NextButton()
    {
        // Worked example with three entries in Text: the first press makes Counter 1, the second
        // makes it 2, and both show a line. The third press makes it 3, which is not below 3, so
        // the ending branch runs.
        Counter++;
        if (Counter < Text.Length)
        {
            // The camera moves to its next position, the panel animates out, and one second later
            // it animates back in while the new line types.
            CameraObjPos.GetComponent<CameraPositioningAccordingToDialogue>().NextPosition();
            OffAnimation();
            Invoke("OnAnimation", 1);
            Text[Counter] = AfterNextLocalization();
            typeWriter.ShowText(Text[Counter],TextObj.GetComponent<Text>());
            StringForSpeaking();
        }
        else
        {
            // The tutorial is optional. When it is present, its object is shown and joystick
            // movement is switched on.
            if(TutorialHandling.Instance != null)
            { 
                TutorialHandling.Instance.ParentTutorialObj.gameObject.SetActive(true);
                TutorialHandling.Instance.MoveTheJoystick = true;
            }
            DisableEnemies.Instance.DisableEnemiesFunc();
            // Deactivating the grandparent hides the whole dialogue, including the object this
            // component sits on.
            transform.parent.parent.gameObject.SetActive(false);
            
            // Mirrors the hiding loop in AfterLoading. It restores alpha to 1 and reactivates
            // objects, and it also activates the ChooseYourControl child of RCCCanvas.
            for (int i = 0; i < ObjectWhichYouWantToDisable.Length; i++)
            {
                if(ObjectWhichYouWantToDisable[i].gameObject.name == "MiniMapCanvas2D"){
                    ObjectWhichYouWantToDisable[i].GetComponent<CanvasGroup>().alpha = 1;
                }else if(ObjectWhichYouWantToDisable[i].gameObject.name == "RCCCanvas"){
                    for (int j = 0; j < ObjectWhichYouWantToDisable[i].transform.childCount; ++j)
                    { 
                        if (ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Gas" || ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Brake" || 
                            ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Right" || ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Left" || ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "Steering Wheel")
                        { 
                            Color color = ObjectWhichYouWantToDisable[i].transform.GetChild(j).GetComponent<Image>().color;
                            color.a = 1f;
                            ObjectWhichYouWantToDisable[i].transform.GetChild(j).GetComponent<Image>().color = color;
                        } 
                        else if (ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.name == "ChooseYourControl")
                        {
                             ObjectWhichYouWantToDisable[i].transform.GetChild(j).gameObject.SetActive(true);
                        }
                    }
                }
                else
                { 
                    ObjectWhichYouWantToDisable[i].gameObject.SetActive(true);
                }
            }
            ControlFreakCanvas.GetComponentInChildren<GraphicRaycaster>().enabled = true;
            Color color1 = DogSigth.Instance.DogAttackButton.GetComponentInChildren<Image>(true).color;
            color1.a = 255f;
            DogSigth.Instance.DogAttackButton.GetComponentInChildren<Image>(true).color = color1;
            TempGameManager.CutsceneOver = true;
            ControlFreakCanvas.GetComponentInChildren<CanvasGroup>().alpha = 1;
        }
        // Checked after either branch. It matches when the last line has just been shown, and one
        // second later the button is relabeled. With three entries, the second press makes Counter
        // 2 and triggers this.
        if(Counter == Text.Length -1)
        {
            Invoke("ChangeTexture",1f);
        }
        // Turning the canvas off and on within the same call makes Unity run OnDisable and
        // OnEnable on its components again after every press.
        ControlFreakCanvas.gameObject.SetActive(false);
        ControlFreakCanvas.gameObject.SetActive(true);
    }

    void ChangeTexture()
    {
        // Relabels the Next button through the Localize component on its children.
        NextButtonObj.GetComponentInChildren<Localize>().LocalizeText("ok");
    }
    public void OnAnimation()
    {
        ImageObj.GetComponent<Animation>().Play("ImageOn");
        HeadingObj.GetComponent<Animation>().Play("HeadingOn");
    }
    public void OffAnimation()
    {
        ImageObj.GetComponent<Animation>().Play("ImageOff");
        // Only the off set includes the Next button. It comes back when TypeWriterEffect finishes
        // typing and plays NextOn.
        NextButtonObj.GetComponent<Animation>().Play("NextOff");
        HeadingObj.GetComponent<Animation>().Play("HeadingOff");
    }

    /// <summary>
    /// Maps LevelSelected values 1 to 16 to one opening key each. Any other value, including the 0
    /// that GetInt returns for a missing key, yields a single space.
    /// </summary>
    public string BeforeNextLocalization()
    {
        if (PlayerPrefs.GetInt("LevelSelected") == 1)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveloo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 2)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelto");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 3)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveltro");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 4)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelfo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 5)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelfio");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 6)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelso");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 7)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelseo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 8)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveleo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 9)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelno");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 10)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelteo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 11)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelelo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 12)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveltwo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 13)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveltho");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 14)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelforo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 15)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelfifo");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 16)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelsixo");
        }
        return " ";
    }
    /// <summary>
    /// Gives the key for every step after the first. Levels 3 and 4 use one key at Counter 1 and
    /// another for every later step. Other levels reuse a single key for all later steps, so for
    /// level 1, steps 1 and 2 show the same line. Unmatched levels give a single space.
    /// </summary>
    public string AfterNextLocalization()
	{ 
        if (PlayerPrefs.GetInt("LevelSelected") == 1)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelot");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 2)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveltt");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 3)
        {
            if (Counter == 1)
            {
                return TextObj.GetComponent<Localize>().LocalizeText("leveltrt");
            }
            else
            {
                return TextObj.GetComponent<Localize>().LocalizeText("levelttt");
            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 4)
        {
            if (Counter == 1)
            {
                return TextObj.GetComponent<Localize>().LocalizeText("levelfot");
            }
            else
            {
                return TextObj.GetComponent<Localize>().LocalizeText("levelfott");
            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 5)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelfit");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 6)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelst");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 7)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelset");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 8)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelet");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 9)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelnt");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 10)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveltet");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 11)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelelt");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 12)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveltwt");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 13)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("leveltht");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 14)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelfort");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 15)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelfift");
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 16)
        {
            return TextObj.GetComponent<Localize>().LocalizeText("levelsixt");
        }
            return " ";
    }
}
