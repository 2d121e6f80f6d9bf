/*
 * Holds a dropped URL and a display name; Name falls back to the URL while unset.
 */
namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class UrlDropDetails
    {
        private string _name;
        public string URL { get; set; }
        public string Name
        {
            get { return string.IsNullOrEmpty(_name) ? URL : _name; }
            set { _name = value; }
        }
    }
}
