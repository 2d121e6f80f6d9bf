/*
 * A ToggleButton whose template may contain two inner Buttons, PART_PrimaryButton and
 * PART_SecondaryButton, each driven by its own command property. A command reaches its button in
 * two ways: OnApplyTemplate copies the current values once the parts are found, and the change
 * callbacks copy later values to buttons that have already been found. Whichever comes first,
 * setting the command or applying the template, the button ends up holding the latest command.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TalraLio.Client.Common.UI.Toggle
{
    [ExcludeFromCodeCoverage]
    [TemplatePart(Name = "PART_PrimaryButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_SecondaryButton", Type = typeof(Button))]
    public class TripleCommandToggle : ToggleButton
    {
        /// <summary>
        /// Null until OnApplyTemplate finds the part, and it stays null if the template has no such
        /// part.
        /// </summary>
        private Button _primaryButton;
        private Button _secondaryButton;

        public static readonly DependencyProperty PrimaryCommandProperty =
            DependencyProperty.Register("PrimaryCommand", typeof(ICommand), typeof(TripleCommandToggle),new FrameworkPropertyMetadata(null, PrimaryCommandChanged));

        public static readonly DependencyProperty SecondaryCommandProperty =
            DependencyProperty.Register("SecondaryCommand", typeof (ICommand), typeof (TripleCommandToggle), new FrameworkPropertyMetadata(null, SecondaryCommandChanged));

        /// <summary>
        /// ShrinkMultiplier and DisplayText are only stored here; nothing in this class reads them.
        /// </summary>
        public static readonly DependencyProperty ShrinkMultiplierProperty =
            DependencyProperty.Register("ShrinkMultiplier", typeof(double), typeof(TripleCommandToggle),
                                        new PropertyMetadata(default(double)));

        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register("DisplayText", typeof (string), typeof (TripleCommandToggle),
                                        new PropertyMetadata(
                                            default(string)));

        static TripleCommandToggle()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (TripleCommandToggle),
                                                     new FrameworkPropertyMetadata(typeof(TripleCommandToggle)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The parts are looked up afresh on each template application, replacing any buttons
            // found in an earlier template.
            _primaryButton = Template.FindName("PART_PrimaryButton", this) as Button;
            _secondaryButton = Template.FindName("PART_SecondaryButton", this) as Button;

            if (_primaryButton != null)
            {
                // Delivers a command set before the template existed, which the change callback
                // could not pass on at that time.
                _primaryButton.Command = PrimaryCommand;
            }

            if (_secondaryButton != null)
            {
                _secondaryButton.Command = SecondaryCommand;
            }
        }

        public ICommand PrimaryCommand
        {
            get { return (ICommand)GetValue(PrimaryCommandProperty); }
            set { SetValue(PrimaryCommandProperty, value); }
        }

        public ICommand SecondaryCommand
        {
            get { return (ICommand)GetValue(SecondaryCommandProperty); }
            set { SetValue(SecondaryCommandProperty, value); }
        }

        public double ShrinkMultiplier
        {
            get { return (double)GetValue(ShrinkMultiplierProperty); }
            set { SetValue(ShrinkMultiplierProperty, value); }
        }

        public string DisplayText
        {
            get { return (string)GetValue(DisplayTextProperty); }
            set { SetValue(DisplayTextProperty, value); }
        }

        private static void PrimaryCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toggle = d as TripleCommandToggle;

            // Before the template is applied the button is null, and the new command waits for
            // OnApplyTemplate to copy it.
            if ((toggle != null) && (toggle._primaryButton != null))
            {
                toggle._primaryButton.Command = e.NewValue as ICommand;
            }
        }

        private static void SecondaryCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toggle = d as TripleCommandToggle;

            if ((toggle != null) && (toggle._secondaryButton != null))
            {
                // A value that isn't an ICommand, including null, clears the button's command.
                toggle._secondaryButton.Command = e.NewValue as ICommand;
            }
        }
    }
}
