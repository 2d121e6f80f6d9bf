/*
 * Static properties shared process-wide: a Unity container plus a field, insert index, visual
 * element and section that callers set and read across views, with no synchronization.
 */
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using Unity;
using System.Windows;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.Helpers
{
    public class UnityHelper
    {
        public static IUnityContainer UnityContainer { get; set; }
        public static IFormField FormField { get; set; }
        public static int InsertIndex { get; set; }
        public static UIElement FieldImage { get; set; }
        public static ISectionViewModel DrggingSection { get; set; }
    }
}
