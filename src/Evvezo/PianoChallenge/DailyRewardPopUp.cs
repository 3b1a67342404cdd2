/*
 * Fills the pop-up with today's and tomorrow's diamond and life rewards read from
 * DailyRewardManager when it is enabled. Claiming, or pressing back, closes the scene, claims
 * today's reward and then tries to show today's discount.
 */
using UnityEngine;
using Evvezo.Utils;

namespace Evvezo.PianoChallenge
{
    public class DailyRewardPopUp : SSController
    {
        [SerializeField]
        UILabel diamondsTodayText;
        [SerializeField]
        UILabel livesTodayText;
        [SerializeField]
        UILabel diamondsTomorrowText;
        [SerializeField]
        UILabel livesTomorrowText;

        [SerializeField]
        private GameObject tomorrow;

        public override void OnEnableFS()
        {
            int diamondToday = DailyRewardManager.Instance.DiamondsToday;
            int liveToday = DailyRewardManager.Instance.LivesToday;
            int diamondTomorrow = DailyRewardManager.Instance.DiamondsTomorrow;
            int liveTomorrow = DailyRewardManager.Instance.LivesTomorrow;

            diamondsTodayText.text = "+" + diamondToday;
            // The lives label is hidden when today grants no lives, and its text is written only
            // when it is shown.
            livesTodayText.gameObject.SetActive(liveToday > 0);
            if (liveToday > 0)
            {
                livesTodayText.text = "+" + liveToday;
            }

            // When tomorrow has no diamonds, the whole tomorrow section is hidden, even if
            // tomorrow has lives; for example, 0 diamonds and 3 lives shows nothing for tomorrow.
            tomorrow.SetActive(diamondTomorrow > 0);
            if (diamondTomorrow > 0)
            {
                diamondsTomorrowText.text = "+" + diamondTomorrow;
                livesTomorrowText.gameObject.SetActive(liveTomorrow > 0);
                if (liveTomorrow > 0)
                {
                    livesTomorrowText.text = "+" + liveTomorrow;
                }
            }
        }

        public void Claim()
        {
            SingletonMono<SceneManager>.Instance.CloseScene();
            DailyRewardManager.Instance.ClaimToday();
            DailyRewardManager.Instance.TryShowTodayDiscount();
        }

        public override void OnKeyBack()
        {
            // Back does the same as claiming, so dismissing the pop-up still claims today's
            // reward.
            Claim();
        }

    }
}
