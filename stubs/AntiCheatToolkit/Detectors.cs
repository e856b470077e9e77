// Replacement for CodeStage Anti-Cheat Toolkit's detectors: values here are never tampered with and time runs true, so no detection ever fires.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        public static void StartDetection(Action callback)
        {
        }
    }

    public static class SpeedHackDetector
    {
        public static void StartDetection(Action callback)
        {
        }
    }
}
