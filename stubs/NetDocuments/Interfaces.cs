// Stand-in for the COM interfaces of NetDocuments.Client.COM.Interfaces (ndOffice's extensibility API),
// written from the members part 039 calls. Each operation reports its outcome through an event
// (LoginResultEvent, SelectResultEvent, Download2ResultEvent) raised by the COM object.
using System;
using System.Collections;

namespace NetDocuments.Client.COM.Interfaces
{
    public interface ILoginEventArg
    {
        /// <summary>An <see cref="ExtensibilityResult"/> value.</summary>
        int Result { get; }
    }

    public interface ISelectEventArg
    {
        /// <summary>An <see cref="ExtensibilityResult"/> value.</summary>
        int Result { get; }

        /// <summary>The chosen documents (<see cref="IDocumentInfo"/> items), or null.</summary>
        IEnumerable SelectedDocuments { get; }
    }

    public interface IDownloadEventArg
    {
        /// <summary>An <see cref="ExtensibilityResult"/> value; 0 when the file was saved.</summary>
        int Result { get; }

        IDocumentInfo DocumentInfo { get; }

        /// <summary>Full path of the saved file.</summary>
        string FilePath { get; }
    }

    public interface IDocumentInfo
    {
        /// <summary>The NetDocuments document id.</summary>
        string Identifier { get; }

        string FileName { get; }
    }

    public interface IAuthorizationContext
    {
        bool IsAuthenticated { get; }

        /// <summary>Starts a login; the outcome comes through the object's LoginResultEvent.</summary>
        void Login(string title, string clientId, string clientSecret, object expectedUser, bool interactive);

        event Action<object, ILoginEventArg> LoginResultEvent;
    }

    public interface IDocumentOpenDialog
    {
        void SetAuthorizationContext(IAuthorizationContext authorizationContext);

        /// <summary>Shows the selection dialog; the outcome comes through SelectResultEvent.</summary>
        void Select(string title, string buttonText, object startLocation, bool multiSelect, object ownerWindowHandle, bool filesOnly, bool foldersOnly);

        event Action<object, ISelectEventArg> SelectResultEvent;
    }

    public interface IExtensibilityService2
    {
        void SetAuthorizationContext(IAuthorizationContext authorizationContext);

        /// <summary>Downloads a document into a folder; the outcome comes through Download2ResultEvent.</summary>
        void Download2(string folder, string identifier, object version, bool openAfterDownload, bool overwrite);

        event Action<object, IDownloadEventArg> Download2ResultEvent;
    }
}
