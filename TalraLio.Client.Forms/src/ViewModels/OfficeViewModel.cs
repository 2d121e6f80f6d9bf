namespace TalraLio.Client.Forms.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.Common.Infrastructure.Forms;
    using TalraLio.Client.Forms.Interfaces;

    /// <summary>
    /// View model for an office field
    /// </summary>
    public class OfficeViewModel : SingleItemFieldViewModel<string>, IOfficeViewModel
    {
        private Office _office;

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeViewModel"/> class.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        public OfficeViewModel(IDataProvider dataProvider)
            : base(dataProvider)
        {
        }

        /// <summary>
        /// Sets the author office information
        /// </summary>
        public Office AuthorOffice
        {
            get
            {
                return _office;
            }

            set
            {
                _office = value;

                // A null office clears the backing field but leaves the shown value as it was.
                if (_office != null)
                {
                    var addressParts = new List<string> { _office.OfficeName, _office.City, _office.State, _office.Country };
                    // Empty parts are skipped, so there are no stray separators; for example
                    // "Head, Leeds, , UK" becomes "Head, Leeds, UK".
                    CurrentValue = string.Join(", ", addressParts.Where(s => !string.IsNullOrEmpty(s)));
                }
            }
        }
    }
}
