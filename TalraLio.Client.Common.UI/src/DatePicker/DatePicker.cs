/*
 * Registers the date picker's view model and view with the Unity container under transient
 * lifetimes, so each resolve builds a new instance. Initialise must run before either interface is
 * resolved.
 */
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.UI.DatePicker.View;
using TalraLio.Client.Common.UI.DatePicker.ViewModel;
using Unity;
using Unity.Lifetime;

namespace TalraLio.Client.Common.UI.DatePicker
{
    public class DatePicker : IDatePicker
    {
        private readonly IUnityContainer _unityContainer;
        
        private readonly IInjectionMemberFactory _injectionMemberFactory;

        public DatePicker(
            IUnityContainer unityContainer,
            IInjectionMemberFactory injectionMemberFactory)
        {
            _unityContainer = unityContainer;
            _injectionMemberFactory = injectionMemberFactory;
        }

        public void Initialise()
        {
            _unityContainer.RegisterType<IDatePickerViewModel, DatePickerViewModel>(
                new TransientLifetimeManager());


            // The factory is given the concrete DatePickerViewModel type rather than the
            // interface, and its result is attached only to the view registration below.
            var injectionMember = _injectionMemberFactory.CreateForDataContext(typeof(DatePickerViewModel));

            _unityContainer.RegisterType<IDatePickerView, DatePickerView>(
            new TransientLifetimeManager(),
            injectionMember);
        }
        
    }
}
