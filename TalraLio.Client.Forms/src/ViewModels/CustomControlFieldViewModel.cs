namespace TalraLio.Client.Forms.ViewModels
{
    using Microsoft.Practices.Prism.Mvvm;

    /// <summary>
    /// The field view model.
    /// </summary>
    public class CustomControlFieldViewModel : BindableBase
    {
        /// <summary>
        /// The required.
        /// </summary>
        private bool _required;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CustomControlFieldViewModel"/> is required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if required; otherwise, <c>false</c>.
        /// </value>
        public bool Required
        {
            get
            {
                return this._required;
            }

            // Only a real change raises PropertyChanged; CustomControlViewModel publishes an
            // update on every event, so this check stops duplicate publications.
            set
            {
                if (this._required != value)
                {
                    this._required = value;
                    this.OnPropertyChanged(() => this.Required);
                }
            }
        }

    }
}
