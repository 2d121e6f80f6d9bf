using System.Linq;
using System.Windows.Input;

namespace TalraLio.Client.Module.Recorder.Model
{
    /// <summary>
    /// The recorder window's keyboard shortcuts (shown in tooltips; the shell swallows them while one of
    /// its notifications is open).
    /// </summary>
    public static class ShortcutKeys
    {
        public static readonly KeyGesture Protect = new KeyGesture(Key.P, ModifierKeys.Control);

        private static readonly KeyGesture[] All = { Protect };

        public static bool IsShortcut(ModifierKeys modifiers, Key key)
        {
            return All.Any(g => g.Modifiers == modifiers && g.Key == key);
        }
    }
}
