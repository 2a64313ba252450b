public class WaveManager
{
    public event System.Action<int> WaveNumberChanged;

    public int _waveNumber;

    // Waves are advanced by game code outside these scripts, through this property.
    public int waveNumber
    {
        get { return _waveNumber; }
        set
        {
            _waveNumber = value;

            if (WaveNumberChanged != null)
            {
                WaveNumberChanged(_waveNumber);
            }
        }
    }
}
