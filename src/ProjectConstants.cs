/// <summary>
/// Scene ids; SceneManager loads each by its enum name, so names must match scene names.
/// </summary>
public static class ProjectConstants
{
    public enum Scenes
    {
        HomeUI,
        Gameplay,
        MessageBox,
        MessageInviteFriends,
        DialogInputRoomCode,
        JoinRoom,
        BattleLobbyFriends,
        LevelUpPopUp,
        UserInfoPopup,
        DailyRewardPopUp,
        DailyDiscountPopup
    }
}
