/*
 * Outcome of an operation. Success is derived and is true whenever ErrorMessage is null or empty.
 * The generic form adds a result value.
 */
namespace TalraLio.Module.Tasks.Models
{
    internal class OperationResultModel
    {
        public string ErrorMessage { get; set; }
        public bool Success => string.IsNullOrEmpty(this.ErrorMessage);
    }

    internal class OperationResultModel<T> : OperationResultModel
    {
        public T Result { get; set; }
    }
}
