using UnityEngine;

/// <summary>
/// The tank HUD: the fire button asks the player's gun to fire, the aim button switches to the aim
/// camera, and the gun's cooldown ends here after FireScript.cooldownCounter seconds.
/// </summary>
public class TankButtonHandler : MonoBehaviour
{
    [System.Serializable]
    public class AimButtonInfo
    {
        public bool Aim;
        public GameObject CameraObj;
    }

    public static TankButtonHandler Instance;
    public AimButtonInfo aimButtoninfo = new AimButtonInfo();
    float cooling;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (FireScript.Instance && FireScript.Instance.coolingdown)
        {
            cooling += Time.deltaTime;
            if (cooling >= FireScript.Instance.cooldownCounter)
            {
                cooling = 0;
                FireScript.Instance.coolingdown = false;
            }
        }
    }

    public void FireButton()
    {
        FireScript.Instance.Fire = true;
    }

    public void AimButton()
    {
        aimButtoninfo.Aim = !aimButtoninfo.Aim;
        aimButtoninfo.CameraObj.SetActive(aimButtoninfo.Aim);
    }
}
