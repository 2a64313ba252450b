using UnityEngine;

[System.Serializable]
public class Achievement
{
    public string NameKey;
    public string SpriteName;
    public float UnlockValue;

    bool status;

    // An unlocked status is kept in PlayerPrefs under the name key.
    public bool Status
    {
        get { return status; }
        set
        {
            status = value;
            PlayerPrefs.SetInt(NameKey, status ? 1 : 0);
        }
    }

    public void Init()
    {
        status = PlayerPrefs.GetInt(NameKey) == 1;
    }
}
