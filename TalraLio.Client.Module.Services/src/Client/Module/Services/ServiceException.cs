/*
 * Carries an ErrorCode, which TaskService casts to int and returns to callers in a ServiceFault.
 */
using System;
using TalraLio.Core;

namespace TalraLio.Client.Module.Services
{
    public class ServiceException : Exception
    {
        public ErrorCode ErrorCode { get; private set; }

        public ServiceException(ErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }
    }
}
