/*
 * Forwards parameterless calls to Game.main and HUD.main, doing nothing when Game.main is missing.
 */
using UnityEngine;
public class ChallengeEvent : MonoBehaviour
{
    public void AddCoins() {
        if (Game.main)
        {
            Game.main.AddCoins();
            Game.main.showedChallengeToGo = true;
        }
    }

    public void StartRewardText() {
        if (Game.main)
        {
            // The reward text animates only when the last challenge paid a non-zero reward.
            if (Game.main.lastChallengeReward != 0)
            {
                HUD.main.AnimateRewardText();
            }
        }
    }

    public void SwitchChallenge() {
        if (Game.main)
        {
            Game.main.SetChallengeInfo();
        }
    }
}
