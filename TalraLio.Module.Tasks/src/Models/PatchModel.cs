/*
 * One patch instruction: the operation type, the key it targets and the value to apply.
 */
namespace TalraLio.Module.Tasks.Models
{
    internal class PatchModel
    {
        public PatchOperationType Operation { get; set; }
        public string KeyName { get; set; }
        public object Value { get; set; }
    }
}
