using System.Collections.Generic;
using UnityEngine;

public enum GameResult
{
    Victory,
    Retreat,
    Leave
}

public class EventManager : MonoBehaviour
{
    public event System.Action<float> ComboValueChanged;

    [HideInInspector] public int TotalSkillUse;
    [HideInInspector] public int TotalSuperSkillUse;

    // text and sprite name of each notice, in the order they were added, for the HUD
    [HideInInspector] public List<string[]> notices = new List<string[]>();

    GameResult _gameResult;

    // A battle with a result has ended.
    public GameResult gameResult
    {
        get { return _gameResult; }
        set
        {
            _gameResult = value;
            GameManager.Instance.StateManager.CurrentState = GameState.Ended;
        }
    }

    float _combo;

    public float combo
    {
        get { return _combo; }
        set
        {
            _combo = value;

            if (ComboValueChanged != null)
            {
                ComboValueChanged(_combo);
            }
        }
    }

    private void Awake()
    {
        GameManager.Instance.eventManager = this;
    }

    private void Start()
    {
        AchievementManager.Instance.ChangedInit();
    }

    // The achievement handlers are removed while the player, waves and this manager still exist.
    private void OnDisable()
    {
        AchievementManager.Instance.ChangedUninit();
        GameManager.Instance.eventManager = null;
    }

    public void AddNotice(string text, string spriteName)
    {
        notices.Add(new[] { text, spriteName });
    }
}
