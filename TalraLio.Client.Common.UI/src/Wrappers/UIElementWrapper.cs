/*
 * Forwards Focus to the wrapped UIElement for callers of IUIElement; whether focus was taken is
 * not returned.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Common.UI.Interfaces;
using System.Windows;

namespace TalraLio.Client.Common.UI.Wrappers
{
    [ExcludeFromCodeCoverage]
    public class UIElementWrapper : IUIElement
    {
        private readonly UIElement _instance;

		public UIElementWrapper(UIElement instance)
		{
            _instance = instance;
		        
		}

        public void Focus()
        {
            _instance.Focus();
        }
    }
}
