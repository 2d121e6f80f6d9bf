/*
 * Holds the parts of a form title setting: identifiers, order, and prefix, custom attribute and
 * suffix text. Its auto-properties raise no PropertyChanged even though the class derives from
 * BindableBase.
 */
using System;

using Microsoft.Practices.Prism.Mvvm;

using TalraLio.Logging;

using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public class FormTitleSettingViewModel : BindableBase, IFormTitleSettingViewModel
    {
        public Guid Id { get; set; }

        public Guid InstanceId { get; set; }

        public int Order { get; set; }
        public string Prefix { get; set; }
        public string CustomAttribute { get; set; }

        public string Suffix { get; set; }
    }
}
