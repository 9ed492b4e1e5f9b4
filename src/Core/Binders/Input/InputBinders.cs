/*
 * Holds the settings of the mouse and keyboard steps as bindable properties, each setter passing
 * through the base class's Set. Coordinates and pauses are kept as text, and boolean flags pick
 * which keys or options apply. The binders keep no rules between their fields, so a value stays
 * stored whatever its flag says.
 */
using BelveNex.Plugins.Dissection.Activities.Input;

namespace BelveNex.Plugins.Dissection.Binders.Input
{
    /// <summary>What a moved pointer's X and Y count from: the screen, the window under it, or its last position.</summary>
    public enum MousePositioning
    {
        /// <summary>
        /// ScreenBased is the first member, so a new MoveMouseBinder starts on it.
        /// </summary>
        ScreenBased,
        WindowBased,
        RelativeToLastPosition
    }

    /// <summary>
    /// Declares no fields of its own, so it carries only what BinderBase holds; LockInputBinder
    /// below is the same.
    /// </summary>
    public class ClickMouseBinder : BinderBase
    {
    }

    public class LockInputBinder : BinderBase
    {
    }

    public class HoldKeyBinder : BinderBase
    {
        /// <summary>
        /// Each modifier has its own flag, so any mix, from none to all five, can be held at once;
        /// ReleaseKeyBinder mirrors these five flags.
        /// </summary>
        private bool holdAlt, holdAltGr, holdCtrl, holdShift, holdWinKey;

        public bool HoldAlt { get => holdAlt; set => Set(ref holdAlt, value); }
        public bool HoldAltGr { get => holdAltGr; set => Set(ref holdAltGr, value); }
        public bool HoldCtrl { get => holdCtrl; set => Set(ref holdCtrl, value); }
        public bool HoldShift { get => holdShift; set => Set(ref holdShift, value); }
        public bool HoldWinKey { get => holdWinKey; set => Set(ref holdWinKey, value); }
    }

    public class ReleaseKeyBinder : BinderBase
    {
        private bool releaseAlt, releaseAltGr, releaseCtrl, releaseShift, releaseWinKey;

        public bool ReleaseAlt { get => releaseAlt; set => Set(ref releaseAlt, value); }
        public bool ReleaseAltGr { get => releaseAltGr; set => Set(ref releaseAltGr, value); }
        public bool ReleaseCtrl { get => releaseCtrl; set => Set(ref releaseCtrl, value); }
        public bool ReleaseShift { get => releaseShift; set => Set(ref releaseShift, value); }
        public bool ReleaseWinKey { get => releaseWinKey; set => Set(ref releaseWinKey, value); }
    }

    public class MoveMouseBinder : BinderBase
    {
        private string x, y, pauseAfterMove;
        private MousePositioning mousePositioning;

        /// <summary>
        /// X and Y are text read against MousePositioning: with RelativeToLastPosition, X "10" and
        /// Y "-5" name an offset from the last position rather than a point on the screen.
        /// </summary>
        public string X { get => x; set => Set(ref x, value); }
        public string Y { get => y; set => Set(ref y, value); }
        public MousePositioning MousePositioning { get => mousePositioning; set => Set(ref mousePositioning, value); }

        /// <summary>The pause after the move, in milliseconds.</summary>
        public string PauseAfterMove { get => pauseAfterMove; set => Set(ref pauseAfterMove, value); }
    }

    public class SendKeystrokesBinder : BinderBase
    {
        /// <summary>
        /// A new binder starts with a 100 ms pause before sending and 25 ms between keystrokes, so
        /// ten keystrokes carry 100 + 9 × 25 = 325 ms of pauses.
        /// </summary>
        private string keystrokes, preSendDelay = "100", interSendDelay = "25";
        private bool keepFgWindowFocused, lockInputDevices, useDosKeystrokes, isTranspositionEnabled;
        private KeystrokeMethod keystrokeMethod;

        public KeystrokeMethod KeystrokeMethod { get => keystrokeMethod; set => Set(ref keystrokeMethod, value); }
        public string Keystrokes { get => keystrokes; set => Set(ref keystrokes, value); }

        /// <summary>While on, special keys pressed in the keystrokes field are written as their markers.</summary>
        public bool IsTranspositionEnabled { get => isTranspositionEnabled; set => Set(ref isTranspositionEnabled, value); }

        /// <summary>The pause before sending, in milliseconds.</summary>
        public string PreSendDelay { get => preSendDelay; set => Set(ref preSendDelay, value); }

        /// <summary>The pause between two keystrokes, in milliseconds.</summary>
        public string InterSendDelay { get => interSendDelay; set => Set(ref interSendDelay, value); }
        public bool KeepFgWindowFocused { get => keepFgWindowFocused; set => Set(ref keepFgWindowFocused, value); }
        public bool LockInputDevices { get => lockInputDevices; set => Set(ref lockInputDevices, value); }
        public bool UseDosKeystrokes { get => useDosKeystrokes; set => Set(ref useDosKeystrokes, value); }
    }
}
