using Evvezo.Utils.MessageBus;
using Facebook.Unity;

/// <summary>
/// Lazily created singleton. Signs in, reports where the login started and which prompt led to it,
/// and posts LoggedInFacebook.
/// </summary>
public class FacebookManager
{
    private static FacebookManager instance;

    public string loginPlace;

    public string incentiveTextChoice;

    public static FacebookManager Instance
    {
        get
        {
            if (instance == null) instance = new FacebookManager();
            return instance;
        }
    }

    public void Login()
    {
        FB.LogInWithReadPermissions(new[] { "public_profile" }, () =>
        {
            AnalyticsHelper.Instance.LogFacebookLogin(loginPlace, incentiveTextChoice);
            MessageBus.Instance.Post(new Message(MessageBusType.LoggedInFacebook));
        });
    }
}
