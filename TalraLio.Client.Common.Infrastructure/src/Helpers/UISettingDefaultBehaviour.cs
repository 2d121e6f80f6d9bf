/*
 * Holds the fallback window state registered for one window id, copied field by field into new
 * UISettings when no stored settings can be loaded.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class UISettingDefaultBehaviour
    {
        public WindowSize WindowSize { get; set; }
        
        public int DefaultX { get; set; }
        
        public int DefaultY { get; set; }
        
        public double Height { get; set; }
        
        public double Width { get; set; }

        public bool AlwaysOnTop { get; set; }

        public bool Maximized { get; set; }
    }
}
