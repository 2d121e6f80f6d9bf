
/*
 * Internal model for a name/value attribute tied to a task id, keyed by its string Id.
 */
namespace TalraLio.Client.API.Data.Model
{
    class CustomAttribute :BaseModel
    {
        public string AttributeName { get; set; }

        public string AttributeValue { get; set; }

        public string TaskId { get; set; }

        public string Id { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
