// Stand-in for Master Audio (DarkTonic.MasterAudio): plays no sound. It keeps the volumes and a log, in
// order, of the custom events fired and the sounds played, for the host to read.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static readonly List<string> Log = new List<string>();
        public static readonly Dictionary<string, float> BusVolumes = new Dictionary<string, float>();

        public static float PlaylistMasterVolume { get; set; } = 1f;

        public static void FireCustomEvent(string customEventName, Transform originObject) { Log.Add(customEventName); }

        public static void PlaySoundAndForget(string sType) { Log.Add(sType); }

        public static void SetBusVolumeByName(string busName, float newVolume) { BusVolumes[busName] = newVolume; }

        internal static void Clear()
        {
            Log.Clear();
            BusVolumes.Clear();
            PlaylistMasterVolume = 1f;
        }
    }
}
