/*
 * Runs a step-by-step tutorial whose public step flags are set by other code. Each frame, Update
 * takes the first set flag in a fixed order. If the static OnlyOnce gate is open, it shows that
 * step's localized text with a typewriter effect, speaks it when the language is English, moves
 * the highlight from the previous step's control to the next one, and closes the gate. The gate
 * reopens at Start, on a right mouse click, or after the step-dependent delay of OnlyOnceTrue, so
 * a step's setup runs once per opening. TutorialObjs and Text are indexed directly per step, up to
 * index 10.
 */
using UnityEngine;
using UnityEngine.UI;
using Crosstales.RTVoice;
using Crosstales.RTVoice.Model;

public class TutorialHandling : MonoBehaviour {


    public GameObject ParentTutorialObj;
    public GameObject TextObj;
    public GameObject[] TutorialObjs;
    public string[] Text;
    public GameObject EnemyForDogAttack;

    /// <summary>
    /// Static gate shared with other code. While it is true, the active step runs its setup, and
    /// every step except GameComplete sets it back to false.
    /// </summary>
    public static bool OnlyOnce;

    public bool MoveTheJoystick;
    public bool DragTheFinger;
    public bool MoveTheJoystickAndDragTheFinger;
    public bool ShootTheTarget;
    public bool ShootTheTarget2;
    public bool TwoGunAndFire;
    public bool JumpButton;
    public bool GetUpButton;
    public bool ChangeWeapon;
    public bool DogAttackButton;
    public bool SlowMotion;
    public bool Run;
    public bool ZoomIn;
    public bool GameComplete;
    /// <summary>
    /// Assigned in Start, so other scripts can reach this tutorial through Instance only after
    /// that.
    /// </summary>
    public static TutorialHandling Instance;

    // Use this for initialization
    void Start () {
        Instance = this;
        OnlyOnce = true;
        // Element 4 stays hidden until the JumpButton step shows it.
        TutorialObjs[4].gameObject.SetActive(false);
    }


    /// <summary>
    /// The reopen delay depends on the first flag checked here: 3 s for GetUpButton, 9 for
    /// SlowMotion, 4 for GameComplete, and 1 otherwise. This order differs from Update's, so with
    /// both GetUpButton and SlowMotion set the delay is 3 s.
    /// </summary>
    public void OnlyOnceTrue()
    {
        if(GetUpButton == true)
        {
            // Invoke finds the private method by its exact name string, which differs from this
            // public method only in letter case. Renaming that method without updating every
            // string here stops the gate from reopening.
            Invoke("OnlyOncetrue", 3);

        }else if(SlowMotion == true)
        {
            Invoke("OnlyOncetrue", 9);

        }else if(GameComplete == true)
        {
            Invoke("OnlyOncetrue", 4);
        }else
        {
            Invoke("OnlyOncetrue", 1);

        }
    }
    private void OnlyOncetrue()
    {
        OnlyOnce = true;
    }


	// Update is called once per frame
	void Update () {

        // A right click reopens the gate, so the current step replays its text, speech and
        // highlight setup.
        if (Input.GetMouseButtonDown(1))
        {
            OnlyOnce = true;
        }
        // Flags are tested in a fixed priority. When several are true, only the first in this
        // chain runs, so an earlier flag must be cleared before a later step can show.
        if (MoveTheJoystick == true)
        {
            if (OnlyOnce == true)
            {
                // Each step overwrites its Text entry with the localized string, so values set in
                // the Inspector are replaced at runtime.
                Text[0] = GetComponent<Localize>().LocalizeText("movethejoystick");
                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[0], TextObj.GetComponent<Text>());
                // Speech plays only for English. Silence first stops any earlier line so two
                // prompts do not overlap.
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[0]);

                }
                // The object is activated before Play so its Animator can start the named state.
                TutorialObjs[0].gameObject.SetActive(true);
                TutorialObjs[0].GetComponent<Animator>().Play("MoveTheJoystick");
                OnlyOnce = false;
            }
        }
        else if (DragTheFinger == true)
        {
            if (OnlyOnce == true)
            {
                Text[1] = GetComponent<Localize>().LocalizeText("dragthefinger");
                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[1], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[1]);

                }
                // Hides the joystick hint from the previous step before showing the pointing hand.
                TutorialObjs[0].gameObject.SetActive(false);
                TutorialObjs[1].gameObject.SetActive(true);
                TutorialObjs[1].GetComponent<Animator>().Play("PointingHand");
                OnlyOnce = false;
            }
        }
        else if (MoveTheJoystickAndDragTheFinger == true)
        {
            if (OnlyOnce == true)
            {
                Text[2] = GetComponent<Localize>().LocalizeText("movethejoystickanddragthefinger");
                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[2], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[2]);

                }
                // The combined step shows and animates both hints together.
                TutorialObjs[0].gameObject.SetActive(true);
                TutorialObjs[1].gameObject.SetActive(true);
                TutorialObjs[0].GetComponent<Animator>().Play("MoveTheJoystick");
                TutorialObjs[1].GetComponent<Animator>().Play("PointingHand");
                OnlyOnce = false;
            }
        }
        else if (ShootTheTarget == true || ShootTheTarget2 == true)
        {
            // Both shooting flags share this one setup.
            if (OnlyOnce == true)
            {
                Text[3] = GetComponent<Localize>().LocalizeText("pressfirebutton");
                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[3], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[3]);

                }
                TutorialObjs[0].gameObject.SetActive(false);
                TutorialObjs[1].gameObject.SetActive(false);
                // Element 3's Animator is disabled before its scale and colour are set, so the
                // animation no longer drives those values.
                TutorialObjs[3].GetComponent<Animator>().enabled = false;
                TutorialObjs[3].gameObject.transform.localScale = new Vector3(0.4819968f, 0.4819968f, 0.4819968f);
                // ColorBlock is a struct, so the copy is edited and then assigned back to the
                // button. Changing cb alone would leave the button unchanged.
                ColorBlock cb = TutorialObjs[3].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[3].GetComponent<Image>().color = Color.white;

                TutorialObjs[3].gameObject.GetComponent<Button>().colors = cb;
                TutorialObjs[5].GetComponent<Animator>().enabled = false;

                TutorialObjs[5].transform.localScale = new Vector3(0.4301592f, 0.05915026f, 0.4301592f);
                TutorialObjs[5].gameObject.GetComponent<Image>().color = Color.white;
                // Element 2's Animator is enabled so the FireButtonScalling state becomes the new
                // highlight.
                TutorialObjs[2].GetComponent<Animator>().enabled = true;

                TutorialObjs[2].GetComponent<Animator>().Play("FireButtonScalling");
                OnlyOnce = false;
            }
        }
        else if (TwoGunAndFire == true)
        {
            if (OnlyOnce == true)
            {
                Text[4] = GetComponent<Localize>().LocalizeText("presstwogunbutton");
                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[4], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[4]);

                }
                TutorialObjs[0].gameObject.SetActive(false);
                TutorialObjs[1].gameObject.SetActive(false);
                // Resets the fire button from the previous step to a fixed scale and white normal
                // colour, then hands the animation to element 3.
                TutorialObjs[2].gameObject.transform.localScale = new Vector3(0.60206f, 0.60206f, 0.60206f);
                TutorialObjs[2].GetComponent<Animator>().enabled = false;
                ColorBlock cb = TutorialObjs[2].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[2].gameObject.GetComponent<Button>().colors = cb;
                TutorialObjs[3].GetComponent<Animator>().enabled = true;

                TutorialObjs[3].GetComponent<Animator>().Play("SecondGunScalling");
                OnlyOnce = false;
            }
        }
        else if (JumpButton == true)
        {
            if (OnlyOnce == true)
            {
                // Element 4, hidden in Start, is first shown here.
                TutorialObjs[4].gameObject.SetActive(true);
                Text[5] = GetComponent<Localize>().LocalizeText("pressjumpbutton");

                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[5], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[5]);

                }
                TutorialObjs[2].gameObject.transform.localScale = new Vector3(0.60206f, 0.60206f, 0.60206f);
                TutorialObjs[2].GetComponent<Animator>().enabled = false;
                ColorBlock cb = TutorialObjs[2].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[2].gameObject.GetComponent<Button>().colors = cb;
                TutorialObjs[3].GetComponent<Animator>().enabled = false;
                TutorialObjs[3].gameObject.transform.localScale = new Vector3(0.4819968f, 0.4819968f, 0.4819968f);
                TutorialObjs[3].gameObject.GetComponent<Image>().color = Color.white;

                TutorialObjs[4].GetComponent<Animator>().enabled = true;

                // Element 4 plays the same state name that the fire button uses in the shooting
                // step.
                TutorialObjs[4].GetComponent<Animator>().Play("FireButtonScalling");
                OnlyOnce = false;
            }
        }
        else if (GetUpButton == true)
        {
            if (OnlyOnce == true)
            {
                // This step shares Text slot 10 with the ZoomIn step. Each writes its own
                // localized string just before using it.
                Text[10] = GetComponent<Localize>().LocalizeText("pressgetubbutton");

                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[10], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[10]);

                }
                TutorialObjs[4].GetComponent<Animator>().enabled = false;
                ColorBlock cb = TutorialObjs[4].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[4].gameObject.GetComponent<Button>().colors = cb;
                // There is no Play call here; enabling element 9's Animator is what starts its
                // highlight.
                TutorialObjs[9].GetComponent<Animator>().enabled = true;
                OnlyOnce = false;
            }
        }
        else if (ChangeWeapon == true)
        {
            if (OnlyOnce == true)
            {
                Text[6] = GetComponent<Localize>().LocalizeText("pressswitchbutton");


                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[6], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[6]);

                }
                // Clears element 9's highlight and the fire button's, then enables element 5's
                // Animator as the new highlight.
                TutorialObjs[9].GetComponent<Animator>().enabled = false;
                TutorialObjs[9].GetComponent<Animator>().enabled = false;
                ColorBlock cb = TutorialObjs[9].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[9].gameObject.GetComponent<Button>().colors = cb;

                TutorialObjs[2].gameObject.transform.localScale = new Vector3(0.60206f, 0.60206f, 0.60206f);
                TutorialObjs[2].GetComponent<Animator>().enabled = false;
                cb = TutorialObjs[2].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[2].gameObject.GetComponent<Button>().colors = cb;

                OnlyOnce = false;
                TutorialObjs[5].GetComponent<Animator>().enabled = true;
            }
        }
        else if (DogAttackButton == true)
        {
            if (OnlyOnce == true)
            {
                // Hides the fire button and activates the enemy that the dog prompt refers to.
                TutorialObjs[2].transform.gameObject.SetActive(false);
                EnemyForDogAttack.gameObject.SetActive(true);
           
                // The dog is parented to the player before the player moves, so it travels along.
                // It is placed at local offset (-0.549, 0, -1.564) from the player, and the player
                // is then set to a fixed world position. Unparenting afterwards leaves the dog at
                // that offset from the player's new spot.
                DogScript.Instance.transform.parent = PlayerControl.Instance.transform;
                DogScript.Instance.transform.position = Vector3.zero;
                DogScript.Instance.transform.localPosition = new Vector3(-0.549f, 0, -1.564f);
                PlayerControl.Instance.transform.position = new Vector3(1184.22f, 0.1f, -1553.98f);
                DogScript.Instance.transform.parent = null;
                Text[7] = GetComponent<Localize>().LocalizeText("pressdogbutton");


                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[7], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[7]);

                }
                // Element 9's highlight is also cleared here, and element 6 becomes the highlight.
                TutorialObjs[9].GetComponent<Animator>().enabled = false;
                ColorBlock cb = TutorialObjs[9].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[9].gameObject.GetComponent<Button>().colors = cb;
                TutorialObjs[6].GetComponent<Animator>().enabled = true;
                OnlyOnce = false;
            }
        }
        else if (SlowMotion == true)
        {
            if (OnlyOnce == true)
            {
                // Brings back the fire button that the dog step hid.
                TutorialObjs[2].transform.gameObject.SetActive(true);

                TutorialObjs[2].transform.gameObject.SetActive(true);
                Text[8] = GetComponent<Localize>().LocalizeText("pressslowbutton");

                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[8], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[8]);

                }
                // The highlight moves from element 6 to element 7.
                TutorialObjs[6].GetComponent<Animator>().enabled = false;
                ColorBlock cb = TutorialObjs[6].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[6].gameObject.GetComponent<Button>().colors = cb;
                TutorialObjs[7].GetComponent<Animator>().enabled = true;
                OnlyOnce = false;
            }
        }
        else if (Run == true)
        {
            if (OnlyOnce == true)
            {
                Text[9] = GetComponent<Localize>().LocalizeText("pressrunbutton");

                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[9], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[9]);

                }
                // The highlight moves from element 7 to element 8.
                TutorialObjs[7].GetComponent<Animator>().enabled = false;
                ColorBlock cb = TutorialObjs[7].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[7].gameObject.GetComponent<Button>().colors = cb;
                TutorialObjs[8].GetComponent<Animator>().enabled = true;
                OnlyOnce = false;
            }
        }

        else if (ZoomIn == true)
        {
            if (OnlyOnce == true)
            {
                Text[10] = GetComponent<Localize>().LocalizeText("presszoombutton");

                TextObj.GetComponent<TypeWriterEffect>().ShowText(Text[10], TextObj.GetComponent<Text>());
                if (Localize.currentLanguage == "English")
                {
                    Speaker.Silence();
                    Speaker.Speak(Text[10]);

                }
                // The highlight moves from element 8 to element 10.
                TutorialObjs[8].GetComponent<Animator>().enabled = false;
                ColorBlock cb = TutorialObjs[8].gameObject.GetComponent<Button>().colors;
                cb.normalColor = Color.white;
                TutorialObjs[8].gameObject.GetComponent<Button>().colors = cb;
                TutorialObjs[10].GetComponent<Animator>().enabled = true;
                OnlyOnce = false;
            }
        }
        else if (GameComplete == true)
        {
            // The final step hands off to GameOverAndCompleteHandler. OnlyOnce is not set to false
            // here, so GameCompleteFunc runs on every frame while the gate stays open.
            if (OnlyOnce == true)
            {
                GameOverAndCompleteHandler.Instance.GameCompleteFunc();

            }
        }



    }
}
