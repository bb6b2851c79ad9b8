/*
 * Plays the light or heavy haptic preset for brief feedback; the class keeps no state.
 */
using Lofelt.NiceVibrations;

public class VibrationManager : Singleton<VibrationManager>
{
    public void LightVibration()
    {
        HapticPatterns.PlayPreset(HapticPatterns.PresetType.LightImpact);
    }

    public void HeavyVibration()
    {
        HapticPatterns.PlayPreset(HapticPatterns.PresetType.HeavyImpact);
    }
}
