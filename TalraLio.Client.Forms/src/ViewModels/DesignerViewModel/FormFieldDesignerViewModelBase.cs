/*
 * Generic base for designer field view models, giving each field commands that publish designer
 * events through the shared event aggregator. Mouse-down records the field in
 * UnityHelper.FormField and publishes a FormFieldEvent carrying it. The selection enable and
 * disable commands publish their button events with empty arguments, and subclasses can override
 * each handler.
 */
using System.Windows.Input;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
   
    public abstract class FormFieldDesignerViewModelBase<T>: FieldViewModelBase<T>, IFormFieldDesigner
    {   
        protected readonly IEventAggregator EventAggregator;

        protected FormFieldDesignerViewModelBase(IDataProvider dataProvider, IEventAggregator eventAggregator)
            : base(dataProvider)
        {
            EventAggregator = eventAggregator;
        }

        private ICommand _mouseDownCommand;
        /// <summary>
        /// Each command is built on first read and reused afterwards.
        /// </summary>
        public ICommand MouseDownCommand => _mouseDownCommand ?? (_mouseDownCommand = new DelegateCommand(MouseDown));

        private ICommand _selectionBtnDisableCommand;
        public ICommand SelectionBtnDisableCommand => 
            _selectionBtnDisableCommand ?? (_selectionBtnDisableCommand = new DelegateCommand(SelectionBtnDisable));

        private ICommand _selectionBtnEnableCommand;
        public ICommand SelectionBtnEnableCommand =>
            _selectionBtnEnableCommand ?? (_selectionBtnEnableCommand = new DelegateCommand(SelectionBtnEnable));
        
        public bool AllowSingleInstanceOnly { get; set; }

        protected virtual void SelectionBtnEnable()
        {
            EventAggregator.GetEvent<SectionEnableButtonEvent>().Publish(new SectionEnableButtonEventargs());
        }

        protected virtual void SelectionBtnDisable()
        {
            EventAggregator.GetEvent<SectionDisableButtonEvent>().Publish(new SectionDisableButtonEventargs());
        }

        protected virtual void MouseDown()
        {
            // Set before publishing, so subscribers reading UnityHelper.FormField during the event
            // find this field.
            UnityHelper.FormField = this;
            EventAggregator.GetEvent<FormFieldEvent>().Publish(new FormFieldEventArgs(this));
        }
    }
}
