/*
 * Code-behind for a ContentControl whose content comes entirely from its XAML, loaded by
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace TalraLio.Client.Infrastructure.Controls
{
    /// <summary>
    ///     Interaction logic for RibbonMergeControl.xaml
    /// </summary>
    public partial class RibbonMergeControl : ContentControl
    {
        public RibbonMergeControl()
        {
            InitializeComponent();
        }
    }
}
