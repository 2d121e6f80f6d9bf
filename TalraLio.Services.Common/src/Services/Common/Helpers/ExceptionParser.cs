/*
 * Maps exceptions to BhErrorCode values, decides whether an error counts as a communication
 * failure, and formats SQL error text. FormatErrorMessage appends "(SqlError: N)" to the messages
 * of SqlException, and GetBhErrorCode reads that suffix back to recover a code, so the two formats
 * must stay in step.
 */
using System;
using System.Data.SqlClient;
using System.ServiceModel;
using System.Text.RegularExpressions;
using TalraLio.Core;

namespace TalraLio.Services.Common.Helpers
{
    public class ExceptionParser
    {
        public static BhErrorCode GetBhErrorCode(Exception exception)
        {            
            // Anything not recognized below keeps the InternalServerError code.
            var errorCode = BhErrorCode.InternalServerError;   
            if (exception is ErrorCodeException)
                errorCode = ((ErrorCodeException)exception).ErrorCode;
            else
            {
                // The suffix must end the message: "Failed (SqlError: 123)" yields 123, which is
                // used only if BhErrorCode defines that number.
                var match = Regex.Match(exception.Message, @"\(SqlError: (\d+)\)$");
                if (match.Success)
                {
                    var sqlErrorNumber = int.Parse(match.Groups[1].Value);
                    if (Enum.IsDefined(typeof(BhErrorCode), sqlErrorNumber))
                        errorCode = (BhErrorCode) sqlErrorNumber;
                }
            }

            return errorCode;
        }

        public static bool IsCommunicationsError(Exception e)
        {
            var isCommunicationError = false;            

            // Only a typed fault whose detail is CommunicationError counts; other typed faults
            // return false.
            if (e is FaultException<BhErrorCode>)
            {
                if (((FaultException<BhErrorCode>) e).Detail == BhErrorCode.CommunicationError)
                    isCommunicationError = true;
            }
            else if (e is FaultException)
            {
                // FaultException is the base class for FaultException<T>                

                isCommunicationError = false;
            }
            else if (e is CommunicationException)
            {
                // all other CommunicationExceptions (not fault related) are always treated as communications errors
                
                isCommunicationError = true;
            }

            return isCommunicationError;
        }

        public static string FormatErrorMessage(Exception e)
        {
            if (e is SqlException)
            {
                // Appends the SQL error number so that GetBhErrorCode can map it back later.
                return FormatSqlErrorMessage(e.Message, ((SqlException)e).Number);
            }

            return e.Message;
        }

        public static string FormatSqlErrorMessage(string errorMessage, int errorNumber)
        {
            return string.Format("{0} (SqlError: {1})", errorMessage, errorNumber);
        }
    }
}
