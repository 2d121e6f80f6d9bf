using System;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public partial class DragDropEffectViewModel<T>
    {
        /// <summary>
        /// Applies DefaultValue when there is no value yet (or when forced), converted as
        /// LoadFieldData converts it.
        /// </summary>
        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            if ((_currentValue == null || forceUpdate) && !string.IsNullOrEmpty(DefaultValue))
            {
                if (typeof(T) == typeof(bool))
                {
                    DefaultValue = DefaultValue == "1" ? "true" : "false";
                }
                _currentValue = (T)Convert.ChangeType(DefaultValue, typeof(T));
            }
        }
    }
}
