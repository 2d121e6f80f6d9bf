/*
 * Designer view model for a boolean check box field: its mouse-down command marks it as the
 * selected field and announces that selection, and its validation never reports an error.
 */
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Helpers;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public class CheckBoxFieldDesignerViewModel : SingleItemFieldDesignerViewModel<bool>
    {
        private readonly IEventAggregator _eventAggregator;
        public CheckBoxFieldDesignerViewModel(IDataProvider dataProvider, IEventAggregator eventAggregator)
            : base(dataProvider, eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public override string Validate(string propertyName)
        {
            return string.Empty;
        }
        
        private ICommand _mouseDownCommand;
        
        /// <summary>
        /// Created on first access and cached, so bindings get the same command instance each time.
        /// </summary>
        public ICommand MouseDownCommandCheckBox => 
            _mouseDownCommand ?? (_mouseDownCommand = new DelegateCommand(CheckBoxMouseDown));

        private void CheckBoxMouseDown()
        {
            // Recorded before publishing, so subscribers that read UnityHelper.FormField during
            // the event see this field.
            UnityHelper.FormField = this;
            _eventAggregator.GetEvent<FormFieldEvent>().Publish(new FormFieldEventArgs(this));
        }
    } 

    
}
