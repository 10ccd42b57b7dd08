/*
 * Runs a two-slot carousel for choosing a stage in a menu. Two button objects take turns being in
 * the center. The previous and next handlers move the static Counter within the bounds of
 * StagesTextures and show or hide the arrows. LevelButtonHandling then loads the stage's sprite,
 * lock overlay and localized name into the button that is about to slide in, and the slide
 * animations play. Start first calls StartFocusOnLevelNewlyActivated, which uses the
 * "LevelNCompleted" PlayerPrefs keys to jump to the highest completed level. NumberOfChaper fills
 * in the chapter number shown on both buttons 0.4 seconds after each change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each button is expected to follow one child layout: child 0 holds the stage Image, child 1 holds
/// the name Text plus a Localize component, child 2's first child holds the chapter number Text,
/// and child 3 is the lock overlay toggled by LockUnlockHandling.
/// </summary>
public class StagesSelectionWithAnimation : MonoBehaviour 
{
    /// <summary>
    /// The button that starts in the center. It receives the first stage's content in
    /// StartFocusOnLevelNewlyActivated.
    /// </summary>
    public GameObject FirstButton;
    /// <summary>
    /// The other carousel slot. It alternates with FirstButton as the centered button on each arrow
    /// press.
    /// </summary>
    public GameObject SecondButton;
    /// <summary>
    /// Stage images indexed by Counter. Its length sets the upper bound for Counter in
    /// NextButtonFunc and Start. Every completed-level branch of StartFocusOnLevelNewlyActivated
    /// indexes it directly, so index 15 must exist once Level15Completed is 1.
    /// </summary>
    public Sprite[] StagesTextures;
    /// <summary>
    /// Index of the stage in focus, from 0 up to StagesTextures.Length - 1. It is static, so every
    /// instance shares it, and its value outlives the component. StartFocusOnLevelNewlyActivated
    /// reads it once before resetting it.
    /// </summary>
    public static int Counter  =0;
    /// <summary>
    /// Objective strings. Only StartFocusOnLevelNewlyActivated reads them; it passes them to the
    /// typewriter effect for the first button.
    /// </summary>
    public string[] StagesObjectiveText;
    /// <summary>
    /// Hidden when Counter is 0 and shown otherwise. Its Image alpha is also faded by
    /// DeactiveButton.
    /// </summary>
    public GameObject PreviousButton;
    /// <summary>
    /// Hidden when Counter reaches StagesTextures.Length - 1 and shown otherwise.
    /// </summary>
    public GameObject NextButton;
    /// <summary>
    /// Selects which pair of slide animations the arrow handlers play. Every place that changes it
    /// sets FirstButtonAtCenter to the same value, so the two flags stay equal.
    /// </summary>
    bool Formation = true;
    /// <summary>
    /// True while FirstButton is centered. LevelButtonHandling reads it before the handler flips
    /// it, so it still describes the layout from before the slide.
    /// </summary>
    bool FirstButtonAtCenter = true;
    /// <summary>
    /// Found on the same GameObject in Start. Both the name text and the objective text are passed
    /// through its ShowText.
    /// </summary>
    TypeWriterEffect typeWriterEffect;
	/// <summary>
	/// typeWriterEffect must be assigned before StartFocusOnLevelNewlyActivated runs, because that
	/// method calls ShowText right away.
	/// </summary>
	void Start () 
    {
        typeWriterEffect = GetComponent<TypeWriterEffect>();

        // Sets Counter to the highest completed level, so the arrow checks below test the stage
        // that is actually focused.
        StartFocusOnLevelNewlyActivated();
        // At the first stage there is nothing before it, so only Next is shown. For example, with
        // no LevelNCompleted key set, Counter is 0 and Previous is hidden.
        if (Counter == 0)
        {
            PreviousButton.gameObject.SetActive(false);
            NextButton.gameObject.SetActive(true);
        }
        // At or past the last index, Next is hidden. For example, with 16 textures and
        // Level15Completed set, Counter is 15, which equals 16 - 1. When neither test matches, the
        // arrows keep the visibility they have in the scene.
        if (Counter >= StagesTextures.Length - 1)
        {
            NextButton.gameObject.SetActive(false);
            PreviousButton.gameObject.SetActive(true);
        }
       
    }
    /// <summary>
    /// Steps one stage back. It fades the arrows, lowers and clamps Counter, loads the new stage
    /// into the off-center button, then swaps the centered button with an animation.
    /// </summary>
    public void PreviousButtonFunc()
    {
        SoundEffectsHelper.Instance.ButtonClickSoundEffect();
        // Fades both arrows to invisible and schedules ActiveButton one second later to restore
        // them.
        DeactiveButton();
        Counter--;
        // Any value below 1 after the decrement is pinned to 0 and hides Previous. For example,
        // Counter 1 becomes 0, and a stray -1 is also reset to 0.
        if (Counter < 1)
        {
            Counter = 0;
            PreviousButton.gameObject.SetActive(false);
            NextButton.gameObject.SetActive(true);
        }
        else
        {
            PreviousButton.gameObject.SetActive(true);
            NextButton.gameObject.SetActive(true);
        }
        // This runs before FirstButtonAtCenter changes, so the button that is not yet centered
        // receives the new stage.
        LevelButtonHandling(Counter);
        // Formation true means FirstButton was centered. It leaves through "CenterToLeft" while
        // SecondButton comes in through "RightToCenter", and both flags become false.
        if (Formation)//center at fist button
        {
            FirstButtonAtCenter = false;
            FirstButton.GetComponent<Animation>().Play("CenterToLeft");
            SecondButton.GetComponent<Animation>().Play("RightToCenter");
            Formation = false;
        }
        else//center at Second button
        {
            FirstButtonAtCenter = true;
            SecondButton.GetComponent<Animation>().Play("CenterToLeft");
            FirstButton.GetComponent<Animation>().Play("RightToCenter");
            Formation = true;
        }
       
    }
    /// <summary>
    /// Steps one stage forward. It mirrors PreviousButtonFunc, except it clamps at the top of
    /// StagesTextures and uses the opposite pair of animation clips.
    /// </summary>
    public void NextButtonFunc()
    {
        SoundEffectsHelper.Instance.ButtonClickSoundEffect();
        DeactiveButton();
        // Counter is raised first and then clamped. For example, with 16 textures, 14 becomes 15,
        // which meets Length - 1 = 15, so Next is hidden. Any overshoot is pulled back to 15.
        Counter++;
        print(" Counter : " + Counter);
        if (Counter >= StagesTextures.Length - 1)
        {
            Counter = StagesTextures.Length - 1;
            NextButton.gameObject.SetActive(false);
            PreviousButton.gameObject.SetActive(true);
        }
        else
        {
            NextButton.gameObject.SetActive(true);
            PreviousButton.gameObject.SetActive(true); 
        }
        print(Counter);
        // Called before the flags flip, so the off-center button receives the new stage's content.
        LevelButtonHandling(Counter);
        // Formation false means SecondButton was centered. It leaves through "CenterToRight" and
        // FirstButton enters through "LeftToCenter", and both flags become true.
        if (Formation == false)//center at Second button
        {
            FirstButtonAtCenter = true;
            SecondButton.GetComponent<Animation>().Play("CenterToRight");
            FirstButton.GetComponent<Animation>().Play("LeftToCenter");
            Formation = true;
        }
        else//center at first button
        {
            FirstButtonAtCenter = false;
            FirstButton.GetComponent<Animation>().Play("CenterToRight");
            SecondButton.GetComponent<Animation>().Play("LeftToCenter");
            Formation = false;
        }
      
    }
    /// <summary>
    /// Loads stage `counter` into whichever button is not centered right now: its sprite, its lock
    /// overlay, and its typed-out localized name. The outgoing button's name Text is disabled, so
    /// only the incoming name shows.
    /// </summary>
    void LevelButtonHandling(int counter)
    {
        // The lock overlay uses the same FirstButtonAtCenter test below, so the overlay and the
        // image both land on the same button.
        LockUnlockHandling(counter);
        // Invoke finds the method by its string name, so renaming NumberOfChaper silently stops
        // the chapter number updates. It reads Counter when it fires 0.4 seconds later, not the
        // value it has now.
        Invoke("NumberOfChaper", 0.4f);
        // FirstButton is centered, so SecondButton is the slot that slides in and receives the new
        // content.
        if (FirstButtonAtCenter)
        {
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[counter]; //level image
            SecondButton.transform.GetChild(1).GetComponent<Text>().enabled = true; // level name 
            FirstButton.transform.GetChild(1).GetComponent<Text>().enabled = false; // level name 
            typeWriterEffect.ShowText(SecondButtonLocalize(), SecondButton.transform.GetChild(1).GetComponent<Text>()); // level name 
        }
        else
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[counter];
            FirstButton.transform.GetChild(1).GetComponent<Text>().enabled = true;
            SecondButton.transform.GetChild(1).GetComponent<Text>().enabled = false;
            typeWriterEffect.ShowText(FirstButtonLocalize(), FirstButton.transform.GetChild(1).GetComponent<Text>());
        }

    }
/// <summary>
/// Converts Counter into a localization key ("chapterone" through "chaptersixteen" for 0 to 15) and
/// resolves it through the Localize component on SecondButton's child 1. It reads the static
/// Counter, not LevelButtonHandling's parameter; both hold the same value whenever
/// LevelButtonHandling passes Counter.
/// </summary>
string SecondButtonLocalize()
    {
        if (Counter == 0)
        {
           return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterone");
        }
        else if (Counter == 1)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptertwo");
        }
        else if (Counter == 2)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterthree");
        }
        else if (Counter == 3)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterfour");
        }
        else if (Counter == 4)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterfive");
        }
        else if (Counter == 5)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptersix");
        }
        else if (Counter == 6) 
     {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterseven")
;
        }
        else if (Counter == 7)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptereight");
        }
        else if (Counter == 8)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapternine")
;
        }
        else if (Counter == 9)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterten");
        }
        else if (Counter == 10)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptereleven");
        }
        else if (Counter == 11)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptertwelve");
        }
        else if (Counter == 12)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterthirteen");
        }
        else if (Counter == 13)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterfourteen");
        }
        else if (Counter == 14)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterfifteen");
        }
        else if (Counter == 15)
        {
            return SecondButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptersixteen");
        }


        // Reached only when Counter is outside 0 to 15, so null is passed on to ShowText.
        return null;
            }
   /// <summary>
   /// Same key mapping as SecondButtonLocalize, but resolved through the Localize component on
   /// FirstButton's child 1. StartFocusOnLevelNewlyActivated also uses it to set the initial name.
   /// </summary>
   string FirstButtonLocalize()
    {
        if (Counter == 0)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterone");
        }
        else if (Counter == 1)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptertwo");
        }
        else if (Counter == 2)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterthree");
        }
        else if (Counter == 3)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterfour");
        }
        else if (Counter == 4)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterfive");
        }
        else if (Counter == 5)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptersix");

        }
        else if (Counter == 6)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterseven")
;
        }
        else if (Counter == 7)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptereight")
;
        }
        else if (Counter == 8)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapternine")
;
        }
        else if (Counter == 9)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterten")
;
        }
        else if (Counter == 10)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptereleven")
;
        }
        else if (Counter == 11)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptertwelve");
        }
        else if (Counter == 12)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterthirteen")
;
        }
        else if (Counter == 13)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterfourteen")
;
        }
        else if (Counter == 14)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chapterfifteen")
;
        }
        else if (Counter == 15)
        {
            return FirstButton.transform.GetChild(1).GetComponent<Localize>().LocalizeText("chaptersixteen")
;
        }

        // Null when Counter is outside 0 to 15.
        return null;
    }
    /// <summary>
    /// Shows or hides the child 3 lock overlay on the incoming button. Stage `counter` is unlocked
    /// when PlayerPrefs key "Level{counter}Completed" is 1. A missing key reads as 0, so the stage
    /// stays locked.
    /// </summary>
    void LockUnlockHandling(int counter)
    {
        // The first stage has no prerequisite, so its overlay is always hidden.
        if(counter == 0)
        {
            if (FirstButtonAtCenter)
            {
                SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
            }
            else
            {
                FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
            }
            
        }
        else if (counter == 1)
        {
            // Stage index 1 depends on Level1Completed. For example, if that key was never saved,
            // GetInt returns 0 and the overlay is shown.
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level1Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level1Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            

        }
        else if (counter == 2)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level2Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level2Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 3)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level3Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level3Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 4)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level4Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level4Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 5)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level5Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level5Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 6)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level6Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level6Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 7)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level7Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level7Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 8)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level8Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level8Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 9)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level9Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level9Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 10)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level10Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level10Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 11)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level11Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level11Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 12)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level12Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level12Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 13)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level13Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level13Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 14)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level14Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level14Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
        else if (counter == 15)
        {
            if (FirstButtonAtCenter)
            {
                if (PlayerPrefs.GetInt("Level15Completed") == 1)
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    SecondButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Level15Completed") == 1)
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
                }
                else
                {
                    FirstButton.transform.GetChild(3).transform.gameObject.SetActive(true);
                }
            }
        }
      }

    /// <summary>
    /// Chooses the starting focus. It checks the completed flags from 15 down to 1, and the first
    /// flag set to 1 sets Counter to that number. For example, Level3Completed = 1 with
    /// Level4Completed unset gives Counter 3, the fourth stage. If no flag is set, Counter stays 0.
    /// Both buttons get that stage's sprite, so either one looks right before the first slide.
    /// </summary>
    void StartFocusOnLevelNewlyActivated()
    {
        // Scheduled before Counter is recomputed below. It still shows the final value, because it
        // reads Counter only when it fires 0.4 seconds later.
        Invoke("NumberOfChaper", 0.4f);
        FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[0];
        // Indexes StagesObjectiveText with Counter's value at entry, which can still be the static
        // value from an earlier visit, because the reset to 0 comes after this line.
        typeWriterEffect.ShowText(StagesObjectiveText[Counter], FirstButton.transform.GetChild(1).GetComponent<Text>());

        // The first button is unlocked no matter which branch runs. This matches
        // LockUnlockHandling, because Counter N is chosen only when LevelNCompleted is 1.
        FirstButton.transform.GetChild(3).transform.gameObject.SetActive(false);
        // Reset to 0 here, so a static value left from a previous visit does not carry over when
        // no completed flag is found.
        Counter = 0;
        // The highest flag is checked first, so with several flags set the furthest stage wins.
        if (PlayerPrefs.GetInt("Level15Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[15];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[15];
            typeWriterEffect.ShowText(StagesObjectiveText[14], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 15;
        }
        else if (PlayerPrefs.GetInt("Level14Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[14];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[14];
            typeWriterEffect.ShowText(StagesObjectiveText[13], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 14;
        }
        else if (PlayerPrefs.GetInt("Level13Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[13];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[13];
            typeWriterEffect.ShowText(StagesObjectiveText[12], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 13;
        }
        else if (PlayerPrefs.GetInt("Level12Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[12];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[12];
            typeWriterEffect.ShowText(StagesObjectiveText[11], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 12;
        }
        else if (PlayerPrefs.GetInt("Level11Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[11];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[11];
            typeWriterEffect.ShowText(StagesObjectiveText[10], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 11;
        }
        else if (PlayerPrefs.GetInt("Level10Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[10];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[10];
            typeWriterEffect.ShowText(StagesObjectiveText[9], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 10;
        }
       else if (PlayerPrefs.GetInt("Level9Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[9];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[9];
            typeWriterEffect.ShowText(StagesObjectiveText[9], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 9;
        }
        else if (PlayerPrefs.GetInt("Level8Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[8];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[8];
            typeWriterEffect.ShowText(StagesObjectiveText[8], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 8;
        }
        else if (PlayerPrefs.GetInt("Level7Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[7];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[7];
            typeWriterEffect.ShowText(StagesObjectiveText[7], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 7;
        }
        else if (PlayerPrefs.GetInt("Level6Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[6];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[6];
            typeWriterEffect.ShowText(StagesObjectiveText[6], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 6;
        }
        else if (PlayerPrefs.GetInt("Level5Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[5];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[5];
            typeWriterEffect.ShowText(StagesObjectiveText[5], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 5;
        }
        else if (PlayerPrefs.GetInt("Level4Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[4];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[4];
            typeWriterEffect.ShowText(StagesObjectiveText[4], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 4;
        }
        else if (PlayerPrefs.GetInt("Level3Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[3];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[3];
            typeWriterEffect.ShowText(StagesObjectiveText[3], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 3;
        }
        else if (PlayerPrefs.GetInt("Level2Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[2];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[2];
            typeWriterEffect.ShowText(StagesObjectiveText[2], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 2;
        }
        else if (PlayerPrefs.GetInt("Level1Completed") == 1)
        {
            FirstButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[1];
            SecondButton.transform.GetChild(0).GetComponent<Image>().sprite = StagesTextures[1];
            typeWriterEffect.ShowText(StagesObjectiveText[1], FirstButton.transform.GetChild(1).GetComponent<Text>());
            Counter = 1;
        }
         // Reads the Counter value just set, so the name shown for the centered FirstButton
         // matches the chosen stage. It targets the same Text as the objective ShowText calls
         // above.
         typeWriterEffect.ShowText(FirstButtonLocalize(), FirstButton.transform.GetChild(1).GetComponent<Text>());
        print("COUNTER VALUE : " + Counter);

    }

    /// <summary>
    /// Restores full opacity (255 / 255 = 1) to both arrow Images. It runs through the Invoke that
    /// DeactiveButton schedules. Each press queues its own call, and repeated calls just set alpha
    /// to 1 again.
    /// </summary>
    void ActiveButton()
    {
        // Both arrows take PreviousButton's RGB with the new alpha, so NextButton's own tint is
        // replaced.
        Color col = PreviousButton.GetComponent<Image>().color;
        col.a = 255f / 255;
        PreviousButton.GetComponent<Image>().color = col;
        NextButton.GetComponent<Image>().color = col;
    }
    /// <summary>
    /// Hides both arrows for one second after each press by setting alpha to 0 (0 / 255). The
    /// buttons stay active GameObjects.
    /// </summary>
    void DeactiveButton()
    {
        Color col = PreviousButton.GetComponent<Image>().color;
        col.a = 0f / 255;
        PreviousButton.GetComponent<Image>().color = col;
        NextButton.GetComponent<Image>().color = col;
        // Invoke uses the method name as a string, so renaming ActiveButton breaks the restore.
        Invoke("ActiveButton", 1f);
    }
    /// <summary>
    /// Writes Counter + 1 as the chapter number into both buttons' child 2, child 0 Text. For
    /// example, Counter 9 shows "10". This happens only for Arabic or English; any other language
    /// gets a single space. It runs through Invoke 0.4 seconds after a change.
    /// </summary>
    private void NumberOfChaper()
    {
        // Localize.currentLanguage is compared as exact strings, so only "Arabic" and "English"
        // get a number.
        if (Localize.currentLanguage == "Arabic" || Localize.currentLanguage == "English")
        {
            if (Counter == 0)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "1";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "1";
                // For Arabic, the freshly written digits go through ArabicSupport.ArabicFixer.Fix.
                // The text is read back from the same Text it was just written to.
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }

            else if (Counter == 1)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "2";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "2";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 2)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "3";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "3";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 3)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "4";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "4";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 4)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "5";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "5";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 5)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "6";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "6";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 6)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "7";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "7";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 7)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "8";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "8";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 8)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "9";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "9";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 9)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "10";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "10";
                if (Localize.currentLanguage == "Arabic")
                {
                    print("ARABIC");
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 10)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "11";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "11";
                if (Localize.currentLanguage == "Arabic")
                {
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 11)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "12";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "12";
                if (Localize.currentLanguage == "Arabic")
                {
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 12)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "13";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "13";
                if (Localize.currentLanguage == "Arabic")
                {
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 13)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "14";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "14";
                if (Localize.currentLanguage == "Arabic")
                {
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 14)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "15";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "15";
                if (Localize.currentLanguage == "Arabic")
                {
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
            else if (Counter == 15)
            {
                FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "16";
                SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "16";
                if (Localize.currentLanguage == "Arabic")
                {
                    SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                    FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = ArabicSupport.ArabicFixer.Fix(FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text, true, true);
                }
            }
        }
        else
        {
            FirstButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = " "; 
            SecondButton.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = " "; 

         

        }

    }
}
