/*
 * Every frame, eases three UI Image fill amounts toward the target values of the weapon picked by
 * the static counter Button_Which_Show_Weapon_OneByOne.CounterForWeapon, where counter values 0 to
 * 5 select Weapon1Range to Weapon6Range. Each bar moves at a constant rate of 1/time fill units
 * per second and is clamped to land exactly on its target instead of overshooting. The bars are
 * handled one after another, and the shared Up and Down flags are reset before each one. Any
 * counter value outside 0 to 5 matches no branch, so the bars stay where they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponInfo : MonoBehaviour {
     
     /// <summary>
     /// Bar1 follows index 0 of the selected weapon's range array, Bar2 follows index 1 and Bar3
     /// follows index 2.
     /// </summary>
     public Image Bar1;
     public Image Bar2;
     public Image Bar3;
     /// <summary>
     /// Seconds needed to sweep a full 0-to-1 fill, so each frame moves a bar by deltaTime/time.
     /// With time 0.5 and deltaTime 0.02 the step is 0.04, so going from 0.2 to 0.9 takes 18
     /// frames, and the last one is clamped. A time of 0 makes 1.0f/time infinite, so the clamp
     /// snaps each bar to its target on the first frame.
     /// </summary>
     public float time;
    /// <summary>
    /// These flags are static, so every WeaponInfo instance shares them. They are cleared before
    /// each bar's step, so each bar moves toward its own target whichever way the others move.
    /// </summary>
    public static bool Up = false;
    /// <summary>
    /// Down is set when a bar has just stepped down, and the !Down test keeps that bar from also
    /// stepping up in the same frame.
    /// </summary>
    public static bool Down = false;
    /// <summary>
    /// Each WeaponNRange array holds the three target fill amounts for one weapon, read at indexes
    /// 0, 1 and 2. An array with fewer than three elements throws IndexOutOfRangeException as soon
    /// as its weapon is selected, because the != tests read every index each frame.
    /// </summary>
    public float[] Weapon1Range;
    public float[] Weapon2Range;
    public float[] Weapon3Range;
    public float[] Weapon4Range;
    public float[] Weapon5Range;
    public float[] Weapon6Range;
    /// <summary>
    /// Runs once per frame. The counter tests are separate ifs rather than else-ifs, but because
    /// each tests a different value, at most one branch matches a given counter value.
    /// </summary>
    private void Update() {

        // Counter 0 drives the bars toward Weapon1Range.
        if (Button_Which_Show_Weapon_OneByOne.CounterForWeapon == 0) {
            // Cleared so that flags left from the previous frame cannot block Bar1's step.
            Up = false; Down = false;
            // An exact float comparison is enough here, because the clamps below assign the target
            // itself once a bar arrives, so the bar stops updating from then on.
            if (Bar1.fillAmount != Weapon1Range[0]) {
            // Stepping down: with fill 0.8, target 0.5, time 1 and deltaTime 0.016, the fill
            // becomes 0.784 this frame.
            if (Bar1.fillAmount > Weapon1Range[0] && !Up) {
                Down = true;
                Bar1.fillAmount -= 1.0f / time * Time.deltaTime;
                    // Stops the overshoot: with fill 0.51 and a step of 0.016 the result 0.494 is
                    // replaced by 0.5.
                    if (Bar1.fillAmount < Weapon1Range[0]) { Bar1.fillAmount = Weapon1Range[0]; }
            }
            // If the decrease branch just ran, the fill is now at or above the target, so this
            // branch cannot also run in the same frame.
            if (Bar1.fillAmount < Weapon1Range[0] && !Down) {
                Up = true;
                Bar1.fillAmount += 1.0f / time * Time.deltaTime;
                    // Clamps an upward step that passed the target back onto the target.
                    if (Bar1.fillAmount > Weapon1Range[0]) { Bar1.fillAmount = Weapon1Range[0]; }
            }
            }
            // Reset again so Bar1's direction has no effect on whether Bar2 may move up or down.
            Up = false; Down = false;
            // Bar2 uses index 1 with the same step-and-clamp pattern.
            if (Bar2.fillAmount != Weapon1Range[1]) {
            if (Bar2.fillAmount > Weapon1Range[1] && !Up) {
                Down = true;
                Bar2.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount < Weapon1Range[1]) { Bar2.fillAmount = Weapon1Range[1]; }
            }
            if (Bar2.fillAmount < Weapon1Range[1] && !Down) {
                Up = true;
                Bar2.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount > Weapon1Range[1]) { Bar2.fillAmount = Weapon1Range[1]; }
            }
            }
            Up = false; Down = false;
            // Bar3 uses index 2, the last entry this code reads from any range array.
            if (Bar3.fillAmount != Weapon1Range[2]) {
            if (Bar3.fillAmount > Weapon1Range[2] && !Up) {
                Down = true;
                Bar3.fillAmount -= 1.0f / time * Time.deltaTime;
                   if (Bar3.fillAmount < Weapon1Range[2]) { Bar3.fillAmount = Weapon1Range[2]; }
            }
            if (Bar3.fillAmount < Weapon1Range[2] && !Down) {
                Up = true;
                Bar3.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount > Weapon1Range[2]) { Bar3.fillAmount = Weapon1Range[2]; }
            }
            }
        }
        // Counter 1 drives the bars toward Weapon2Range.
        if (Button_Which_Show_Weapon_OneByOne.CounterForWeapon == 1) {
            // These four prints log to the Unity console every frame while weapon 2 is selected,
            // even after the bars have settled.
            print("Counter2");
            print("Weapon 2 Range: " + Weapon2Range[0]);
            print("Weapon 2 Range: " + Weapon2Range[1]);
            print("Weapon 2 Range: " + Weapon2Range[2]);
            // Same per-bar reset as in the counter 0 branch, so each bar picks its direction
            // independently.
            Up = false; Down = false;
            if (Bar1.fillAmount != Weapon2Range[0])
            {
                // Decreasing step for Bar1 toward Weapon2Range[0], clamped on the next line.
                if (Bar1.fillAmount > Weapon2Range[0] && !Up)
                {
                    Down = true;
                    Bar1.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount < Weapon2Range[0]) { Bar1.fillAmount = Weapon2Range[0]; }
                }
                // Increasing step. It is skipped when the bar already moved down this frame.
                if (Bar1.fillAmount < Weapon2Range[0] && !Down)
                {
                    Up = true;
                    Bar1.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount > Weapon2Range[0]) { Bar1.fillAmount = Weapon2Range[0]; }
                }
            }
            Up = false; Down = false;
            // Bar2 toward Weapon2Range[1].
            if (Bar2.fillAmount != Weapon2Range[1])
            {
                if (Bar2.fillAmount > Weapon2Range[1] && !Up)
                {
                    Down = true;
                    Bar2.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount < Weapon2Range[1]) { Bar2.fillAmount = Weapon2Range[1]; }
                }
                if (Bar2.fillAmount < Weapon2Range[1] && !Down)
                {
                    Up = true;
                    Bar2.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount > Weapon2Range[1]) { Bar2.fillAmount = Weapon2Range[1]; }
                }
            }
            Up = false; Down = false;
            // Bar3 toward Weapon2Range[2].
            if (Bar3.fillAmount != Weapon2Range[2])
            {
                if (Bar3.fillAmount > Weapon2Range[2] && !Up)
                {
                    Down = true;
                    Bar3.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount < Weapon2Range[2]) { Bar3.fillAmount = Weapon2Range[2]; }
                }
                if (Bar3.fillAmount < Weapon2Range[2] && !Down)
                {
                    Up = true;
                    Bar3.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount > Weapon2Range[2]) { Bar3.fillAmount = Weapon2Range[2]; }
                }
            }
        }
        // Counter 2 drives the bars toward Weapon3Range, with no logging.
        if(Button_Which_Show_Weapon_OneByOne.CounterForWeapon == 2)
        {

            Up = false; Down = false;
            // Bar1 toward Weapon3Range[0]. It steps at most once per frame, in one direction only.
            if (Bar1.fillAmount != Weapon3Range[0])
            {
                if (Bar1.fillAmount > Weapon3Range[0] && !Up)
                {
                    Down = true;
                    Bar1.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount < Weapon3Range[0]) { Bar1.fillAmount = Weapon3Range[0]; }
                }
                if (Bar1.fillAmount < Weapon3Range[0] && !Down)
                {
                    Up = true;
                    Bar1.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount > Weapon3Range[0]) { Bar1.fillAmount = Weapon3Range[0]; }
                }
            }
            Up = false; Down = false;
            // Bar2 toward Weapon3Range[1].
            if (Bar2.fillAmount != Weapon3Range[1])
            {
                if (Bar2.fillAmount > Weapon3Range[1] && !Up)
                {
                    Down = true;
                    Bar2.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount < Weapon3Range[1]) { Bar2.fillAmount = Weapon3Range[1]; }
                }
                if (Bar2.fillAmount < Weapon3Range[1] && !Down)
                {
                    Up = true;
                    Bar2.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount > Weapon3Range[1]) { Bar2.fillAmount = Weapon3Range[1]; }
                }
            }
            Up = false; Down = false;
            // Bar3 toward Weapon3Range[2].
            if (Bar3.fillAmount != Weapon3Range[2])
            {
                if (Bar3.fillAmount > Weapon3Range[2] && !Up)
                {
                    Down = true;
                    Bar3.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount < Weapon3Range[2]) { Bar3.fillAmount = Weapon3Range[2]; }
                }
                if (Bar3.fillAmount < Weapon3Range[2] && !Down)
                {
                    Up = true;
                    Bar3.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount > Weapon3Range[2]) { Bar3.fillAmount = Weapon3Range[2]; }
                }
            }
        }
        // Counter 3 drives the bars toward Weapon4Range.
        if (Button_Which_Show_Weapon_OneByOne.CounterForWeapon == 3)
        {

            Up = false; Down = false;
            // Bar1 toward Weapon4Range[0]. If the counter changes mid-move, the next frame starts
            // from wherever the bar currently is, so the bars glide between weapons rather than
            // jumping.
            if (Bar1.fillAmount != Weapon4Range[0])
            {
                if (Bar1.fillAmount > Weapon4Range[0] && !Up)
                {
                    Down = true;
                    Bar1.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount < Weapon4Range[0]) { Bar1.fillAmount = Weapon4Range[0]; }
                }
                if (Bar1.fillAmount < Weapon4Range[0] && !Down)
                {
                    Up = true;
                    Bar1.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount > Weapon4Range[0]) { Bar1.fillAmount = Weapon4Range[0]; }
                }
            }
            Up = false; Down = false;
            // Bar2 toward Weapon4Range[1].
            if (Bar2.fillAmount != Weapon4Range[1])
            {
                if (Bar2.fillAmount > Weapon4Range[1] && !Up)
                {
                    Down = true;
                    Bar2.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount < Weapon4Range[1]) { Bar2.fillAmount = Weapon4Range[1]; }
                }
                if (Bar2.fillAmount < Weapon4Range[1] && !Down)
                {
                    Up = true;
                    Bar2.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount > Weapon4Range[1]) { Bar2.fillAmount = Weapon4Range[1]; }
                }
            }
            Up = false; Down = false;
            // Bar3 toward Weapon4Range[2].
            if (Bar3.fillAmount != Weapon4Range[2])
            {
                if (Bar3.fillAmount > Weapon4Range[2] && !Up)
                {
                    Down = true;
                    Bar3.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount < Weapon4Range[2]) { Bar3.fillAmount = Weapon4Range[2]; }
                }
                if (Bar3.fillAmount < Weapon4Range[2] && !Down)
                {
                    Up = true;
                    Bar3.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount > Weapon4Range[2]) { Bar3.fillAmount = Weapon4Range[2]; }
                }
            }
        }
        // Counter 4 drives the bars toward Weapon5Range.
        if (Button_Which_Show_Weapon_OneByOne.CounterForWeapon == 4)
        {

            Up = false; Down = false;
            // Bar1 toward Weapon5Range[0].
            if (Bar1.fillAmount != Weapon5Range[0])
            {
                if (Bar1.fillAmount > Weapon5Range[0] && !Up)
                {
                    Down = true;
                    Bar1.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount < Weapon5Range[0]) { Bar1.fillAmount = Weapon5Range[0]; }
                }
                if (Bar1.fillAmount < Weapon5Range[0] && !Down)
                {
                    Up = true;
                    Bar1.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount > Weapon5Range[0]) { Bar1.fillAmount = Weapon5Range[0]; }
                }
            }
            Up = false; Down = false;
            // Bar2 toward Weapon5Range[1].
            if (Bar2.fillAmount != Weapon5Range[1])
            {
                if (Bar2.fillAmount > Weapon5Range[1] && !Up)
                {
                    Down = true;
                    Bar2.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount < Weapon5Range[1]) { Bar2.fillAmount = Weapon5Range[1]; }
                }
                if (Bar2.fillAmount < Weapon5Range[1] && !Down)
                {
                    Up = true;
                    Bar2.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount > Weapon5Range[1]) { Bar2.fillAmount = Weapon5Range[1]; }
                }
            }
            Up = false; Down = false;
            // Bar3 toward Weapon5Range[2].
            if (Bar3.fillAmount != Weapon5Range[2])
            {
                if (Bar3.fillAmount > Weapon5Range[2] && !Up)
                {
                    Down = true;
                    Bar3.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount < Weapon5Range[2]) { Bar3.fillAmount = Weapon5Range[2]; }
                }
                if (Bar3.fillAmount < Weapon5Range[2] && !Down)
                {
                    Up = true;
                    Bar3.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount > Weapon5Range[2]) { Bar3.fillAmount = Weapon5Range[2]; }
                }
            }
        }
        // Counter 5 drives the bars toward Weapon6Range. It is the highest counter value handled,
        // so any larger value leaves the bars frozen.
        if (Button_Which_Show_Weapon_OneByOne.CounterForWeapon == 5)
        {

            Up = false; Down = false;
            // Bar1 toward Weapon6Range[0].
            if (Bar1.fillAmount != Weapon6Range[0])
            {
                if (Bar1.fillAmount > Weapon6Range[0] && !Up)
                {
                    Down = true;
                    Bar1.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount < Weapon6Range[0]) { Bar1.fillAmount = Weapon6Range[0]; }
                }
                if (Bar1.fillAmount < Weapon6Range[0] && !Down)
                {
                    Up = true;
                    Bar1.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar1.fillAmount > Weapon6Range[0]) { Bar1.fillAmount = Weapon6Range[0]; }
                }
            }
            Up = false; Down = false;
            // Bar2 toward Weapon6Range[1].
            if (Bar2.fillAmount != Weapon6Range[1])
            {
                if (Bar2.fillAmount > Weapon6Range[1] && !Up)
                {
                    Down = true;
                    Bar2.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount < Weapon6Range[1]) { Bar2.fillAmount = Weapon6Range[1]; }
                }
                if (Bar2.fillAmount < Weapon6Range[1] && !Down)
                {
                    Up = true;
                    Bar2.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar2.fillAmount > Weapon6Range[1]) { Bar2.fillAmount = Weapon6Range[1]; }
                }
            }
            Up = false; Down = false;
            // Bar3 toward Weapon6Range[2]. This is the last step of the frame, after which all
            // three bars have moved at most one step each.
            if (Bar3.fillAmount != Weapon6Range[2])
            {
                if (Bar3.fillAmount > Weapon6Range[2] && !Up)
                {
                    Down = true;
                    Bar3.fillAmount -= 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount < Weapon6Range[2]) { Bar3.fillAmount = Weapon6Range[2]; }
                }
                if (Bar3.fillAmount < Weapon6Range[2] && !Down)
                {
                    Up = true;
                    Bar3.fillAmount += 1.0f / time * Time.deltaTime;
                    if (Bar3.fillAmount > Weapon6Range[2]) { Bar3.fillAmount = Weapon6Range[2]; }
                }
            }
        }

    }
}
