/*
 * Reports an error exactly when Error holds a ValidationError value; null means there is none.
 */
namespace TalraLio.Services.Common.Model.Authentication
{
    public class ValidationResult : ErrorResult
    {
        public override bool IsError { get { return Error.HasValue; } }

        public ValidationError? Error { get; set; }
    }
}
