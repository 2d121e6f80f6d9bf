/*
 * Plain error flag and message pair. Both members are virtual, so subclasses can override them.
 */
namespace TalraLio.Services.Common.Model.Authentication
{
    public class ErrorResult
    {
        public virtual bool IsError { get; set; }

        public virtual string ErrorMessage { get; set; }
    }
}
