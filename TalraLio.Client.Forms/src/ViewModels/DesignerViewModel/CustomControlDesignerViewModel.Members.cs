namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    /// <summary>
    /// A custom control on the designer surface holds no value of its own (its fields live in
    /// CustomControlViewModel), so it is never dirty and has nothing pending.
    /// </summary>
    public partial class CustomControlDesignerViewModel
    {
        public override object CurrentValue
        {
            get { return null; }
            set { }
        }

        public override string CustomProfilingFieldValue => string.Empty;

        public override bool IsDirty => false;

        public override bool HasPendingChange => false;
    }
}
