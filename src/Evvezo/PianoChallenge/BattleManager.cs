using System;
using Evvezo.Utils;
using UnityEngine;

namespace Evvezo.PianoChallenge
{
    /// <summary>
    /// Lazily created singleton, not a MonoBehaviour. All state is restored from PlayerPrefs when
    /// it is constructed.
    /// </summary>
    public class BattleManager
    {
        private const string DAILY_BATTLE_EVENT_KEY = "Daily Battle Event";

        private const string DAILY_BATTLE_REWARD = "DailyBattleReward";

        public string friendRoomCode;

        public bool goingToBattle;

        public string sceneName = string.Empty;

        public string stepName = string.Empty;

        /// <summary>
        /// Starts at 1970-01-01, so PlayedBattleToday stays false until a saved date or a first
        /// battle sets it.
        /// </summary>
        DateTime lastBattleDate = new DateTime(1970, 1, 1);

        private int lastDailyBattles;

        private int lastDailyFriendBattles;

        private bool dailyBattleRewardClaimed;

        public DateTime firstDate = new DateTime(1970, 1, 1);

        private static BattleManager instance;

        private bool playingWithFriends;

        private int dailyEventSent = 1;

        private BattleManager()
        {
            Reload();
        }

        public static BattleManager Instance
        {
            get
            {
                if (instance == null) instance = new BattleManager();
                return instance;
            }
        }

        public void Reload()
        {
            LoadDailyReward();
            // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install the
            // five-battle event is armed.
            dailyEventSent = PlayerPrefs.GetInt(DAILY_BATTLE_EVENT_KEY);
        }

        void SaveDailyReward()
        {
            // Saved as "yyyy-MM-dd_battles_claimed_friendBattles", for example
            // "yyyy-MM-dd_3_False_1". The date uses '-', so splitting on '_' gives four fields.
            // bool.ToString writes True/False, which bool.Parse reads back.
            string dataStr = lastBattleDate.ToString("yyyy-MM-dd") + "_" + lastDailyBattles + "_" + dailyBattleRewardClaimed + "_" + lastDailyFriendBattles;
            PlayerPrefs.SetString(DAILY_BATTLE_REWARD, dataStr);
        }

        void LoadDailyReward()
        {
            string dataStr = PlayerPrefs.GetString(DAILY_BATTLE_REWARD);
            if (string.IsNullOrEmpty(dataStr))
            {
                // With no saved data, today already counts as the battle day, so the first battle
                // increments the counters instead of taking the new-day branch.
                lastBattleDate = DateTime.Today;
                lastDailyBattles = 0;
                lastDailyFriendBattles = 0;
                dailyBattleRewardClaimed = false;
            }
            else
            {
                string[] values = dataStr.Split('_');
                lastBattleDate = DateTime.Parse(values[0]);
                lastDailyBattles = int.Parse(values[1]);
                dailyBattleRewardClaimed = bool.Parse(values[2]);
                // Saves with only three fields have no friend count, so it defaults to 0.
                lastDailyFriendBattles = values.Length < 4 ? 0 : int.Parse(values[3]);
                // Only year and day-of-year are compared, so the time of day is ignored. The stale
                // date is kept, so the next battle still takes the new-day branch.
                if (DateTime.Today.Year != lastBattleDate.Year || DateTime.Today.DayOfYear != lastBattleDate.DayOfYear)
                {
                    lastDailyFriendBattles = 0;
                    lastDailyBattles = 0;
                    dailyBattleRewardClaimed = false;
                }
            }

            // If the key is missing, firstDate stays 1970-01-01 and the "MP Player Day 1" event
            // cannot match.
            dataStr = PlayerPrefs.GetString("First_Time_Date");
            if (!string.IsNullOrEmpty(dataStr))
            {
                firstDate = DateTime.Parse(dataStr);
            }
        }

        bool PlayedBattleToday => DateTime.Today.Year == lastBattleDate.Year
            && DateTime.Today.DayOfYear == lastBattleDate.DayOfYear;

        public int TodayBattles => lastDailyBattles + lastDailyFriendBattles;

        public bool DailyRewardClaimed => dailyBattleRewardClaimed;

        /// <summary>
        /// Also requires a battle recorded today. Counters left in memory past midnight are only
        /// zeroed on load or by the first battle of a new day.
        /// </summary>
        public bool DailyRewardClaimable => PlayedBattleToday && TodayBattles >= SingletonMono<GameManager>.Instance.GameConfigs.dailyBattlesForReward;

        public void ClaimDailyReward()
        {
            // Granted at most once per day. The claimed flag is cleared when a new day is detected
            // on load or by the first battle of a new day.
            if (DailyRewardClaimable && !DailyRewardClaimed)
            {
                SingletonMono<ProfileHelper>.Instance.CurrentDiamond += SingletonMono<GameManager>.Instance.GameConfigs.dailyBattleRewardAmount;
                dailyBattleRewardClaimed = true;
                SaveDailyReward();
            }
        }

        /// <summary>
        /// Call once per finished battle. Which counter grows depends on the mode set by the lobby
        /// methods.
        /// </summary>
        public void OnBattlePlayed()
        {
            if (PlayedBattleToday)
            {
                if (playingWithFriends) lastDailyFriendBattles++;
                else lastDailyBattles++;
                
                // Uses equality, so the event fires once, when the total reaches exactly 5. The
                // persisted 1 blocks repeats after a restart.
                if (TodayBattles == 5 && dailyEventSent == 0)
                {
                    dailyEventSent = 1;
                    AnalyticsHelper.Instance.LogDailyBattleCount(TodayBattles);
                    PlayerPrefs.SetInt(DAILY_BATTLE_EVENT_KEY, 1);
                }
            }
            else
            {
                // First battle of a new day. The matching counter starts at 1, the other at 0, the
                // claimed flag is cleared, and the five-battle event is re-armed.
                dailyEventSent = 0;
                PlayerPrefs.SetInt(DAILY_BATTLE_EVENT_KEY, 0);
                lastBattleDate = DateTime.Today;
                lastDailyBattles = playingWithFriends ? 0 : 1;
                lastDailyFriendBattles = playingWithFriends ? 1 : 0;
                dailyBattleRewardClaimed = false;

                // Logged only when this new battle day is the stored first-play date.
                if (lastBattleDate.Year == firstDate.Year && lastBattleDate.DayOfYear == firstDate.DayOfYear)
                {
                    AnalyticsHelper.Instance.LogOnline("MP Player Day 1");
                }
            }

            SaveDailyReward();
        }

        /// <summary>
        /// Returns false and shows the popup when diamonds are below rubyForOnline. The popup
        /// offers the battle home panel or a ruby reward video. Nothing is deducted here.
        /// </summary>
        static bool CheckSufficientDiamonds()
        {
            if (SingletonMono<ProfileHelper>.Instance.CurrentDiamond < SingletonMono<GameManager>.Instance.GameConfigs.rubyForOnline)
            {
                AnalyticsHelper.Instance.LogRewardVideoButtonShown("Lack Diamonds For Battle", "183");
                SingletonMono<SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.MessageBox, new MessageBoxDataModel(
                    Localization.Get("183").Replace("{0}", SingletonMono<GameManager>.Instance.GameConfigs.rubyForOnline.ToString()),
                    Localization.Get("exit_online"),
                    () =>
                    {
                        SingletonMono<SceneManager>.Instance.CloseScene();
                        SingletonMono<GroupHomeSceneManager>.Instance.OpenPanel(GroupHomeSceneType.BattleHome);
                    },
                    Localization.Get("227"),
                    () =>
                    {
                        SingletonMono<SceneManager>.Instance.CloseScene();
                        AnalyticsHelper.Instance.LogRewardVideoButtonClicked("Lack Diamonds For Battle", "183");
                        AdHelper.Instance.ShowRewardVideo(RewardType.Ruby);
                    }));
                return false;
            }

            return true;
        }

        public void JoinBattle(object data = null)
        {
            // Clearing friend mode and the room code first makes a later Replay go back to public
            // matchmaking.
            playingWithFriends = false;
            friendRoomCode = null;
            goingToBattle = false;
            if (CheckSufficientDiamonds())
            {
                SingletonMono<SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.JoinRoom, data, true);
            }   
        }

        public void Replay()
        {
            goingToBattle = false;
            if (!CheckSufficientDiamonds()) return;
            AnalyticsHelper.Instance.LogBattleLobbyOpen("Replay");
            // Reopens the friend lobby with the stored friendRoomCode. Otherwise it returns to
            // public matchmaking.
            if (PlayingWithFriends)
            {
                SingletonMono<SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.BattleLobbyFriends, friendRoomCode, true);
            }
            else
            {
                SingletonMono<SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.JoinRoom, null, true);
            }
        }

        public void BattleWithFriends()
        {
            // The fee is checked once here, before either friend option is offered. The lobby
            // methods below do not check it again.
            if (!CheckSufficientDiamonds()) return;
            SingletonMono<SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.MessageInviteFriends, new MessageBoxDataModel(Localization.Get("316"), Localization.Get("317"),
                () => 
                {
                    SingletonMono<SceneManager>.Instance.CloseScene();
                    CreateFriendsLobby();
                }, Localization.Get("318"), () =>
                {
                    SingletonMono<SceneManager>.Instance.CloseScene();
                    JoinFriendLobby();
                }));
        }

        public void CreateFriendsLobby()
        {
            goingToBattle = false;
            playingWithFriends = true;
            AnalyticsHelper.Instance.LogBattleLobbyOpen("create_room");
            SingletonMono<SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.BattleLobbyFriends, null, true);
        }

        public void JoinFriendLobby()
        {
            SingletonMono<SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.DialogInputRoomCode, new DialogInputDataModel(Localization.Get("316"), Localization.Get("pu_rewardloadfailed_btn_ok"), (roomCode) =>
            {
                // Empty input leaves the dialog open. Mode and scene change only for a non-empty
                // code.
                if (roomCode.Length <= 0) return;
                SingletonMono<SceneManager>.Instance.CloseScene();
                goingToBattle = false;
                playingWithFriends = true;
                AnalyticsHelper.Instance.LogBattleLobbyOpen("join_room");
                SingletonMono<SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.BattleLobbyFriends, roomCode, true);
            }
            , Localization.Get("320"), () =>
            {
                SingletonMono<SceneManager>.Instance.CloseScene();
            }));
        }

        public string GenerateUserName()
        {
            string userName = PlayerPrefs.GetString("name_online", string.Empty);
            if (userName == string.Empty)
            {
                // Random.Range with ints excludes the maximum, so names run from 100000 to 999998.
                // The name is saved once and reused afterwards.
                userName = UnityEngine.Random.Range(100000, 999999).ToString();
                PlayerPrefs.SetString("name_online", userName);
                PlayerPrefs.Save();
            }
            return userName;
        }

        public void GetUserInfo(ref string user_id, ref string user_name)
        {
            Debug.LogError("GetUserInfo 229 BattleManager.cs");
        }

        public void HandleError(int result_code = -102)
        {
            AnalyticsHelper.Instance.LogOnline("MP OnConnectionError");
            string errorDescription = string.Empty;
            Debug.Log("result_code " + result_code);
            switch (result_code)
            {
                // -102 and -110 show the same message. -130 also opens a store page after
                // returning to the battle home.
                case -102:
                    Debug.Log("not_found");
                    errorDescription = Localization.Get("232");
                    break;
                case -110:
                    Debug.Log("room full");
                    errorDescription = Localization.Get("232");
                    break;
                case -130:
                    Debug.Log("need update");
                    errorDescription = Localization.Get("233");
                    break;
                default:
                    errorDescription = Localization.Get("187");
                    break;
            }

            SingletonMono<SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.MessageInviteFriends, new MessageBoxDataModel(errorDescription, () =>
            {
                SingletonMono<SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.HomeUI, GroupHomeSceneType.BattleHome);
                if(result_code == -130) {
#if UNITY_IOS
                    string urlStr = "https://itunes.apple.com/app/id0000000000";
#else
                    string urlStr = "https://play.google.com/store/apps/details?id=com.example.game";
#endif
                    Application.OpenURL(urlStr);
                }
            }));
        }

        public void OnDisconnected()
        {
            AnalyticsHelper.Instance.LogBattleDisconnected();
            SingletonMono<SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.MessageBox, new MessageBoxDataModel(Localization.Get("188"), () =>
            {
                SingletonMono<SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.HomeUI, GroupHomeSceneType.BattleHome);
            }));
        }

        public void Leave()
        {
            // Disconnects only while a connection exists. It goes through the protobuf server or
            // the client, depending on IsEnableProtobuf.
            if (SingletonMono<AvNetworkManager>.Instance.IsConnecting)
            {
                if (SingletonMono<AvNetworkManager>.Instance.IsEnableProtobuf())
                {
                    SingletonMono<ProtobufServerManager>.Instance.DisconnectToServer();
                }
                else
                {
                    SingletonMono<AvNetworkManager>.Instance.Client().MakeDisconnect();
                }
            }
        }

        /// <summary>
        /// Pays for every player whose status is not no_play. Example: pecentRewardOnline 0.8,
        /// rubyForOnline 10 and 3 such players give 24. With 0.75 the product is 22.5, which
        /// RoundToInt rounds to 22.
        /// </summary>
        public int CalculateVictoryReward()
        {
            int countPlayerPlayed = 0;
            for (int i = 0; i < SingletonMono<AvNetworkManager>.Instance.Room.list_player_view.Count; i++)
            {
                if (SingletonMono<AvNetworkManager>.Instance.Room.list_player_view[i].game_status != AvGameStatus.no_play) countPlayerPlayed += 1;
            }
            return Mathf.RoundToInt(SingletonMono<GameManager>.Instance.GameConfigs.pecentRewardOnline * SingletonMono<GameManager>.Instance.GameConfigs.rubyForOnline * countPlayerPlayed);
        }

        public bool PlayingWithFriends => playingWithFriends;
    }
}
