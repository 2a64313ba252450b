using Assets.Scripts.Common;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// The last PlayerController to run Awake becomes Instance.
    /// </summary>
    public static PlayerController Instance { get; private set; }

    // Listeners get each new value as B64X-encoded text.
    public event System.Action<string> ScoreChanged;
    public event System.Action<string> HPChanged;

    public int HPmax = 100;

    int _hp;

    public int HP
    {
        get { return _hp; }
        set
        {
            _hp = value;

            if (HPChanged != null)
            {
                // Listeners get the text form of the number and decode it with B64X.Decode.
                HPChanged(B64X.Encode(_hp.ToString()));
            }
        }
    }

    int _score;

    public int score
    {
        get { return _score; }
        set
        {
            _score = value;

            if (ScoreChanged != null)
            {
                ScoreChanged(B64X.Encode(_score.ToString()));
            }
        }
    }

    private void Awake()
    {
        Instance = this;
        // The field is set directly, so no HPChanged event is raised for the starting value.
        _hp = HPmax;
    }
}
