using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's health is the fill of HealthBar; Died ends the game once.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public Image HealthBar;
    bool dead;

    public void Died()
    {
        if (dead)
        {
            return;
        }
        dead = true;
        SoundEffectsHelper.Instance.PlayerDieSoundEffect();
        GetComponent<Animator>().SetBool("Dead", true);
        // The player stops where he falls; GameOverFunc hides the controls.
        GetComponent<PlayerControl>().speed = 0;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GameOverAndCompleteHandler.Instance.GameOverFunc();
    }
}
