/*
 * Calls the lifecycle methods of the player and dog components from one place. Awake caches the
 * components and runs AwakeInit on InputHandler and DogScript. Start runs each Init, Update calls
 * Tick in a fixed order, and FixedUpdate calls the FixedTick methods. Because inputHandler.Tick
 * runs first in Update, the later ticks in the same frame read this frame's input.
 */
using UnityEngine;

public class OptimizeCode : MonoBehaviour
{
    private PlayerControl playerControl;
    private AnimationControl animationControl;
    private IK_Handler_Player ikHandlePlayer;
    private WeaponManager weaponManager;
    private HandleShooting handleShooting;
    private CharacterAudioManager characterAudioManager;
    private StateManager stateManager;
    private WeaponEffects weaponEffects;
    private InputHandler inputHandler;
    private SlopeDetector slopeDetector;
    private DogScript dogScript;
    private DogSigth dogSigth;

    /// <summary>
    /// These are assigned in the Inspector; Awake reads a component from each, so both must be set.
    /// </summary>
    public GameObject DogSigthObj;
    public GameObject DogScriptObj;

    private void Awake()
    {
        // The player components are looked up on this same GameObject; GetComponent returns null
        // for any that is missing.
        playerControl = GetComponent<PlayerControl>();
        animationControl = GetComponent<AnimationControl>();
        ikHandlePlayer = GetComponent<IK_Handler_Player>();
        weaponManager = GetComponent<WeaponManager>();
        handleShooting = GetComponent<HandleShooting>();
        characterAudioManager = GetComponent<CharacterAudioManager>();
        stateManager = GetComponent<StateManager>();
        weaponEffects = GetComponent<WeaponEffects>();
        inputHandler = GetComponent<InputHandler>();
        slopeDetector = GetComponent<SlopeDetector>();
        dogScript = DogScriptObj.GetComponent<DogScript>();
        dogSigth = DogSigthObj.GetComponent<DogSigth>();

        // Running AwakeInit in Awake sets InputHandler.Instance and its cached components before
        // any Start-time Init or Update tick.
        inputHandler.AwakeInit();
        dogScript.AwakeInit();
    }

    void Start()
    {
        playerControl.Init();
        animationControl.Init();
        ikHandlePlayer.Init();
        weaponManager.Init();
        handleShooting.Init();
        characterAudioManager.Init();
        stateManager.Init();
        weaponEffects.Init();
        dogSigth.Init();

    }

    void Update()
    {
        // Input is read before movement, shooting and state ticks in the same frame.
        inputHandler.Tick();
        playerControl.Tick();
        handleShooting.Tick();
        characterAudioManager.Tick();
        stateManager.Tick();
        slopeDetector.Tick();
        dogSigth.Tick();
        dogScript.Tick();
    }

    void FixedUpdate()
    {
        playerControl.FixedTick();
        animationControl.FixedTick();
        ikHandlePlayer.FixedTick();
        slopeDetector.FixedTick();
    }


}
