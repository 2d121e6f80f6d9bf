namespace TalraLio.Client.API.Model.Constants
{
    /// <summary>
    /// Values after IconType and TextType are numbered from 3, so no member has the value 2.
    /// </summary>
    public enum TalraLioColumnType
    {
        IconType,
        TextType,
        EnumeratedType = 3,
        DateTimeType,
        Filename,
        Numeric,
        LocalFilename,
        TextId,
        DateType,

        // Appended for 041 (column and cell template selectors, column view models).
        Icon, DisplayName, Checkbox, Environment, Machine, Speaker, DateLastSaved, DateCreated, FieldName, Bool, TextTypeAheadDynamic, Date, Chronometer
    }
}
