/*
 * Animates the tutorial top bar. The displayed coins step toward coinsTotal, which other tutorial
 * steps lower. Each frame the labels show that count, plus fixed values for score, revives and
 * rank.
 */
using UnityEngine;

public class TutTopBar : MonoBehaviour
{
    public UILabel scoreLabel;
    public UILabel coinsLabel;
    public UILabel revivesLabel;
    public UILabel rankLabel;
    public ParticleSystem particle;

    public int coinsTotal;
    /// <summary>
    /// This is the shown value. It starts at zero, so the bar first counts up to coinsTotal.
    /// </summary>
    private int coins;

    private float timer;
    private int diff;

    void Update()
    {
        if(coins != coinsTotal)
        {
            timer += Time.deltaTime;
            if(timer > 0.05f)
            {
                diff = (coinsTotal - coins);
                // Whenever the shown count is above the total, the particle plays. It stops once
                // the count catches up.
                if(diff < 0 && !particle.isPlaying)
                    particle.Play();

                // Step size shrinks with the gap, so it never overshoots, and there is one step
                // per 0.05 s. A gap of -200 moves by -100 twice, a gap of 15 moves by 10 and then
                // by 1 five times.
                if(Mathf.Abs(diff) <= 10)
                {
                    coins += diff > 0 ? 1 : -1;
                }else if(Mathf.Abs(diff) <= 100)
                {
                    coins += diff > 0 ? 10 : -10;
                }else if(Mathf.Abs(diff) <= 1000)
                {
                    coins += diff > 0 ? 100 : -100;
                }else if(Mathf.Abs(diff) <= 10000)
                {
                    coins += diff > 0 ? 1000 : -1000;
                }else{
                    coins += diff > 0 ? 10000 : -10000;
                }
                
                timer = 0;
            }
        }else{
            timer = 0;
            particle.Stop();
        }
        scoreLabel.text = "0";
        coinsLabel.text = coins.ToString();
        revivesLabel.text = "1";
        rankLabel.text = "0";
    }
}
