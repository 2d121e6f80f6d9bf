/*
 * Plain data for one ordered part of a form's title, made of a prefix, a custom attribute and a
 * suffix, whose auto-properties raise no change notification.
 */
using System;
using TalraLio.Client.Forms.Interfaces;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{

    public class FormTitleSettingDesignerViewModel : BindableBase, IFormTitleSettingViewModel
    {
        public Guid Id { get; set; }
        public Guid InstanceId { get; set; }
        public int Order { get; set; }
        public string Prefix { get; set; }
        public string CustomAttribute { get; set; }
        public string Suffix { get; set; }
    }
}
