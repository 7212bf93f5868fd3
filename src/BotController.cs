using UnityEngine;

/// <summary>
/// Every KostilBody but the player car's is a bot.
/// </summary>
public class BotController : MonoBehaviour
{
    public void Init()
    {
        foreach (KostilBody body in FindObjectsOfType<KostilBody>())
        {
            body.isBot = body.GetComponentInParent<CarView>() != GameManager.instance.playerCar;
        }
    }
}
