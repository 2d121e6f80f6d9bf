// Stand-in for NetDocuments.Client.COM.ExtensibilityResult (the ndOffice COM result codes), written from the callers in part 039.
namespace NetDocuments.Client.COM
{
    /// <summary>
    /// Result code carried (as an int) by the login, select and download event arguments; 0 is success.
    /// </summary>
    public enum ExtensibilityResult
    {
        Success = 0,
        OperationCanceled = 1,
        extGeneralError = 2,
        extNotAuthenticated = 3,
        extUserNotAuthenticated = 4,
        extWrongUserAuthenticated = 5
    }
}
