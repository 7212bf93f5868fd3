/*
 * Win screen that pauses the game, plays the win sound and animation, and counts the reward text
 * up from zero to the full amount over one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{

    public Text money;
    public Animator anim;
    int reward;

    float money_anim_time = 1f;
    [ContextMenu("Show")]
    public void Show(int reward)
    {
        GameManager.instance.Pause();
        gameObject.SetActive(true);
        AudioManager.instance.PlaySound("win");
        this.reward = reward;
        anim.Play("WinScreen");
        AE_ShowMoney();
    }


    public void AE_ShowMoney()
    {
        StartCoroutine("cr_MoneyTick");
    }

    /// <summary>
    /// Uses unscaled time so the count still advances whatever Time.timeScale is set to. Example:
    /// reward 500 at t = 0.5 gives 250.
    /// </summary>
    IEnumerator cr_MoneyTick()
    {
        float t = 0;
        int val_at_tick = 0;
        while (t < money_anim_time)
        {
            float percent = t / money_anim_time;
            val_at_tick = (int)(reward * percent);

            money.text = val_at_tick.ToString();

            t += Time.unscaledDeltaTime;

            yield return null;
        }

        // The loop ends before percent reaches 1, so the exact reward is written here.
        money.text = reward.ToString();
    }
}
