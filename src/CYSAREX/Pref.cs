/*
 * Timing and message hooks with empty bodies; calls to them compile in only where RELEASE_ROM or
 * DEBUG_ROM is defined, and elsewhere the call and its argument expressions are removed.
 */
using System.Diagnostics;

namespace CYSAREX
{
    // 情報表示クラス.
    public static class Pref
    {
        [Conditional("RELEASE_ROM"), Conditional("DEBUG_ROM")]
        public static void StartTimer()
        {
        }

        [Conditional("RELEASE_ROM"), Conditional("DEBUG_ROM")]
        public static void EndTimer(string caption, string detail = "")
        {
        }

        [Conditional("RELEASE_ROM"), Conditional("DEBUG_ROM")]
        public static void Message(string caption, string detail)
        {
        }
    }
}
