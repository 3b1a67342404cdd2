using Evvezo.PianoChallenge;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Lives in the first scene. Awake loads the game's data from Resources; Start opens the home
/// screen and the daily reward when it is due.
/// </summary>
public class GameManager : SingletonMono<GameManager>
{
    public ConfigUserLevel configUserLevel;

    public GameConfigs GameConfigs { get; private set; }

    public StoreDataModel StoreData { get; private set; }

    public int PlayMode { get; set; }

    protected override void Awake()
    {
        base.Awake();
        GameConfigs = JsonUtility.FromJson<GameConfigs>(Resources.Load<TextAsset>("GameConfigs").text);
        StoreData = JsonUtility.FromJson<StoreDataModel>(Resources.Load<TextAsset>("StoreData").text);
        configUserLevel = JsonUtility.FromJson<ConfigUserLevel>(Resources.Load<TextAsset>("ConfigUserLevel").text);
    }

    void Start()
    {
        SceneManager.Instance.OpenScene(ProjectConstants.Scenes.HomeUI);
        DailyRewardManager.Instance.CheckToday();
    }
}
