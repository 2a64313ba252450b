using UnityEngine;

public class GameManager : MonoBehaviour
{
    // make class availavble as public instance
    public static GameManager Instance { get; private set; }

    [HideInInspector] public int osTypeNumber;
    /// <summary>
    /// Counts launches, starting at 1 on the first.
    /// </summary>
    [HideInInspector] public int _gameStarts;

    public StateManager StateManager { get; private set; }
    public WaveManager waveManager { get; private set; }
    [HideInInspector] public EventManager eventManager;

    public Difficult currentDifficult;
    public bool demoVersion;
    /// <summary>
    /// A value of 0 or less turns off the maxWave victory check in BattleUIManager.
    /// </summary>
    public int maxWave;
    public RuntimeAnimatorController Unique;
    public float goblinsHPModifer;
    public int uniquPenalty;

    // Before the first scene loads, since AudioManager.Awake reads this instance.
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void OnRuntimeMethodLoad()
    {
        var instance = FindObjectOfType<GameManager>();
        if (instance == null)
        {
            instance = Instantiate(Resources.Load<GameManager>("Prefabs/GameManager"));
        }
        DontDestroyOnLoad(instance);
        Instance = instance;
    }

    private void Awake()
    {
        // 0 selects the mobile layout, 1 the others.
        osTypeNumber = Application.isMobilePlatform ? 0 : 1;

        // A missing key reads as 0, so the first launch stores 1.
        _gameStarts = PlayerPrefs.GetInt("gameStarts") + 1;
        PlayerPrefs.SetInt("gameStarts", _gameStarts);

        // Both are created before any scene loads, so the later subscribers find them; the state
        // starts at InProgress.
        StateManager = new StateManager();
        waveManager = new WaveManager();
    }
}
