// Stand-in for Nice Vibrations and the haptics device: a played preset is written to the console.
using System;

namespace Lofelt.NiceVibrations
{
    public static class HapticPatterns
    {
        public enum PresetType
        {
            LightImpact,
            HeavyImpact
        }

        public static void PlayPreset(PresetType presetType) => Console.WriteLine("Haptic: " + presetType);
    }
}
