public enum GameState
{
    InProgress,
    Pause,
    Ended
}

public class StateManager
{
    public event System.Action<GameState, GameState> StateChangedEvent;

    /// <summary>
    /// The default is InProgress, the first enum member.
    /// </summary>
    GameState _currentState;

    public GameState CurrentState
    {
        get { return _currentState; }
        set
        {
            // The event fires on every set, even when prev and the new value are equal.
            GameState prev = _currentState;
            _currentState = value;

            if (StateChangedEvent != null)
            {
                StateChangedEvent(prev, _currentState);
            }
        }
    }

    public void SetGameInProgress()
    {
        CurrentState = GameState.InProgress;
    }

    public void SetGameOnPause()
    {
        CurrentState = GameState.Pause;
    }
}
