namespace TorraDor
{
    /// <summary>
    /// Shared state of the workspace: the device's modules (cleared by the connect step), its
    /// current ALC/AGC state, the query pause flags, the ranges and the values to be sent.
    /// </summary>
    public static class EMCWorkParameters
    {
        public static bool VSWR_ENABLE = true, ALC_BTN_ENABLE = true, AGC_BTN_ENABLE = true;
        public static bool INPOWER_ENABLE = true, LOG_ENABLE = true, SignalSource_ENABLE = true;
        public static bool ALC_ENABLE = false, AGC_ENABLE = false, ALCorAGC = true;
        public static bool PauseQuery = false, PausedQuery = false;
        public static decimal MinPowerout = 0, MaxPowerout = 0, MinInpower = 0, MaxInpower = 0;
        public static decimal[] FreqRange = { 18m, 40m };
        public static decimal[] AttenRange = { 0m, 31.5m };
        public static decimal newValueEMC, newValueAGC, newCuGain, agcValue;
        public static bool newAlcStatusEMC = false, newAgcStatusEMC = false;
    }
}
