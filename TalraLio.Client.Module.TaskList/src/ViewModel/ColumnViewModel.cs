/*
 * Wraps one grid column model for binding. The constructor copies display metadata and picks the
 * field name and binding path. Width, visibility, order, sorting and grouping are exposed as
 * properties that read and write the wrapped column directly. Each of those setters acts only when
 * the value really differs: it updates the column, sets the modified flag and raises change
 * notification. Callers can therefore check Modified and then persist Column. SortOrder and
 * GroupOrder are shifted down by one between the stored model and what bindings see.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using System.Windows;

    using Microsoft.Practices.Prism.Mvvm;

    using Constants = TalraLio.Client.API.Model.Constants;

    public sealed class ColumnViewModel : BindableBase, IColumnViewModel
    {
        /// <summary>
        /// The one instance passed in; every layout setter writes straight into it, so holders of
        /// the same column object see the edits at once.
        /// </summary>
        private readonly API.Model.Column _column;
        /// <summary>
        /// Set by any setter that records a real change and never cleared in this class, so it
        /// stays true after the first edit.
        /// </summary>
        private bool _modified;

        private readonly bool _isHiddenSort;

        public ColumnViewModel(API.Model.Column column, bool isHiddenSort = false)
        {
            _column = column;
            _modified = false;

            // Header, Description, MinWidth and ColumnType are copies taken now; later changes to
            // the column do not reach these properties.
            this.Header = column.ColumnName;
            this.Description = column.Description;
            this.MinWidth = column.MinWidth;
            // This goes through the Visible setter, but the value equals the column's own, so no
            // change is recorded and _modified stays false.
            this.Visible = column.Visible;
            this.ColumnType = column.ColumnType;

            this._isHiddenSort = isHiddenSort;

            // Non-custom TextTypeAheadDynamic and Bool columns bind directly to their property
            // name as a plain path.
            if ((column.ColumnType.Equals(TalraLio.Client.API.Model.Constants.TalraLioColumnType.TextTypeAheadDynamic) || column.ColumnType.Equals(TalraLio.Client.API.Model.Constants.TalraLioColumnType.Bool))
                && !column.CustomAttributeColumn)
            {
                this.FieldName = column.PropertyName;
                this.Binding = string.Format("{0}", column.PropertyName);
            }
            else if (column.CustomAttributeColumn)
            {
                // This custom attribute name is remapped, so both field name and binding become
                // WorkType instead of the stored property name.
                if (column.PropertyName == "profiling_documenttype")
                {
                    this.FieldName = "WorkType";
                    this.Binding = "WorkType";
                }
                else
                {
                    this.FieldName = string.Format("{0}", column.PropertyName);
                    // These three custom attribute names bind as plain paths; any other uses
                    // indexer syntax, e.g. PropertyName "Region" gives Binding "[Region]".
                    if (column.PropertyName == "ExternalId" || column.PropertyName == "AttachmentPageCount"
                        || column.PropertyName == "Sent")
                        this.Binding = string.Format("{0}", column.PropertyName);
                    else
                        this.Binding = string.Format("[{0}]", column.PropertyName);
                }
            }
            else
            {
                // Columns reaching this branch get a field name, but Binding is left unset and so
                // stays null.
                this.FieldName = column.PropertyName;
            }

        }

        public string Binding { get; set; }

        public string FieldName { get; set; }

        public string Header { get; set; }

        public string Description { get; set; }

        public int MinWidth { get; set; }

        public TalraLio.Client.API.Model.Constants.TalraLioColumnType ColumnType { get; set; }

        public string HeaderImagePath
        {
            get
            {
                // Compares FieldName rather than Header, so a column whose PropertyName is
                // "Transcription" gets the fixed string whatever its display name.
                if (this.FieldName == "Transcription")
                {

                    return "F1M43.751,81.999L43.743,81.999C41.313,81.999,39.184,80.366,38.544,78.021L28.715,41.98 19.741,50.954C18.76,51.935,17.439,52.5,16.052,52.533L5.524,52.78C2.573,52.855 0.072,50.492 0.001,47.512 -0.068,44.532 2.291,42.06 5.27,41.989L13.637,41.792 27.659,27.771C29.019,26.412 31,25.876 32.86,26.372 34.72,26.865 36.176,28.311 36.682,30.167L43.781,56.198 58.19,3.962C58.801,1.75 60.744,0.166 63.034,0.013 65.32,-0.145 67.46,1.172 68.359,3.284L83.328,38.239 93.273,37.999 93.283,37.999C96.259,37.999 98.674,40.63 98.68,43.607 98.685,46.588 96.273,48.988 93.293,48.994L79.772,48.999 79.762,48.999C77.598,48.999,75.643,47.837,74.796,45.846L64.483,21.676 48.954,78.004C48.308,80.345,46.179,81.999,43.751,81.999";
                }

                // Every other column gets an empty string, never null.
                return string.Empty;
            }
        }

        public int Width
        {
            get { return this._column.DefaultWidth; }
            set
            {
                if (value != this._column.DefaultWidth)
                {
                    this._modified = true;
                    this._column.DefaultWidth = value;
                    OnPropertyChanged(() => Width);
                }
            }
        }
        public bool Visible
        {
            get { return this._column.Visible; }
            set
            {
                if (value != this._column.Visible)
                {
                    this._modified = true;
                    this._column.Visible = value;
                    OnPropertyChanged(() => Visible);
                }
            }
        }
        public int Order
        {
            get { return this._column.Order; }
            set
            {
                if (this._column.Order != value)
                {
                    this._modified = true;
                    this._column.Order = value;
                    OnPropertyChanged(() => Order);
                }
            }
        }

        public int SortOrder
        {
            // The stored value is one higher than the exposed one: stored 1 reads as 0, and stored
            // 0 reads as -1.
            get { return this._column.SortOrder - 1; }
            set
            {
                // The comparison is made in stored terms: setting 2 stores 3, and setting the
                // current exposed value changes nothing.
                if ((value + 1) != this._column.SortOrder)
                {
                    this._modified = true;
                    this._column.SortOrder = value + 1;
                    OnPropertyChanged(() => SortOrder);
                }
            }
        }

        public API.Model.ColumnSortDirection SortDirection
        {
            get { return this._column.SortDirection; }
            set
            {
                if (value != this._column.SortDirection)
                {
                    this._modified = true;
                    this._column.SortDirection = value;
                    OnPropertyChanged(() => SortDirection);
                }
            }
        }

        public int GroupOrder
        {
            // Uses the same one-lower offset as SortOrder: stored 2 reads as 1, and setting 0
            // stores 1.
            get { return this._column.GroupOrder - 1; }
            set
            {
                if ((value + 1) != this._column.GroupOrder)
                {
                    this._modified = true;
                    this._column.GroupOrder = value + 1;
                    OnPropertyChanged(() => GroupOrder);
                }
            }
        }

        /// <summary>
        /// Returns the same instance given to the constructor, carrying every change made through
        /// the setters.
        /// </summary>
        public API.Model.Column Column
        {
            get { return this._column; }
        }

        public bool Modified
        {
            get { return this._modified; }
        }

        public bool IsHiddenSort
        {
            get { return this._isHiddenSort; }
        }

        public HorizontalAlignment HorizontalHeaderContentAlignment
        {
            get
            {
                // Reads the wrapped column's type rather than the ColumnType copy, so a later
                // change to ColumnType here does not move the header.
                if (this._column.ColumnType == Constants.TalraLioColumnType.Bool)
                {
                    return HorizontalAlignment.Center;
                }
                else
                {
                    return HorizontalAlignment.Left;
                }
            }
        }
    }
}
