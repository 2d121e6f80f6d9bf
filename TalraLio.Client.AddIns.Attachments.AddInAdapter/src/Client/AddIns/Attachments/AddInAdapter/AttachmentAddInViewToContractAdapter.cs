/*
 * Lets the host use an attachment add-in through the System.AddIn pipeline by wrapping the
 * add-in's own view object and presenting it as the attachment contract. The metadata properties,
 * Initialise and Close forward straight to that view. AddFiles, AddLinks and AddNrlLinks take the
 * view attachments the add-in returns and wrap each one in a view-to-contract adapter before
 * returning them. OpenFile and OpenLink work the other way: they wrap the incoming contracts in
 * contract-to-view adapters so the add-in only sees its own interfaces.
 */
using System;
using System.AddIn.Pipeline;
using System.Globalization;
using System.Linq;
using AddInView = TalraLio.Client.AddIns.Attachments.AddInView;
using Contract = TalraLio.Client.AddIns.Attachments.Contract;

namespace TalraLio.Client.AddIns.Attachments.AddInAdapter
{
    ///<summary>
    /// This class is used to convert the view that is within the add-in
    /// into a contract view which is exposed to add-in pipeline
    ///</summary>
    [AddInAdapter]
    public class AttachmentAddInViewToContractAdapter : ContractBase, Contract.IAttachmentAddInContract
    {
        /// <summary>
        /// Set once by the constructor and never replaced; every property and method of the adapter
        /// reads through this view.
        /// </summary>
        private readonly AddInView.IAddInView _addInView;

        public Guid Id
        {
            get { return _addInView.Id; }
        }

        public string Name
        {
            get { return _addInView.Name; }
        }

        public string Description
        {
            get { return _addInView.Description; }
        }

        public bool IsFileAttachmentSupported
        {
            get { return _addInView.IsFileAttachmentSupported; }
        }

        public bool IsLinkAttachmentSupported
        {
            get { return _addInView.IsLinkAttachmentSupported; }
        }

        public bool IsNrlAttachmentSupported
        {
            get { return _addInView.IsNrlAttachmentSupported; }
        }

        public bool RequiresConfig
        {
            get { return _addInView.RequiresConfig; }
        }

        public AttachmentAddInViewToContractAdapter(AddInView.IAddInView addInView)
        {
            _addInView = addInView;
        }

        public void Initialise(CultureInfo culture, string config)
        {
            _addInView.Initialise(culture, config);
        }

        public void Close()
        {
            _addInView.Close();
        }

        /// <summary>
        /// Gets the new file attachments for the task from the view and wraps each one in its own
        /// adapter, keeping the same order. If the view returns two files, the caller gets two
        /// adapters. If it returns null, the caller gets an empty array, so callers never receive
        /// null.
        /// </summary>
        public Contract.IFileAttachmentContract[] AddFiles(Guid taskGuid)
        {
            AddInView.IFileAttachment[] files = _addInView.AddFiles(taskGuid);

            if (files != null)
            {
                // The method group binds to the IFileAttachment overload of Convert because that
                // matches the element type.
                return files.Select(Convert).ToArray();
            }

            return new Contract.IFileAttachmentContract[0];
        }

        /// <summary>
        /// Same pattern as AddFiles, but for linked attachments taken from the view's AddLinks.
        /// </summary>
        public Contract.ILinkedAttachmentContract[] AddLinks(Guid taskGuid)
        {
            AddInView.ILinkedAttachment[] links = _addInView.AddLinks(taskGuid);

            if (links != null)
            {
                return links.Select(Convert).ToArray();
            }

            return new Contract.ILinkedAttachmentContract[0];
        }

        /// <summary>
        /// Matches AddLinks except that it calls the view's AddNrlLinks. The results use the same
        /// linked-attachment contract and adapter type.
        /// </summary>
        public Contract.ILinkedAttachmentContract[] AddNrlLinks(Guid taskGuid)
        {
            AddInView.ILinkedAttachment[] links = _addInView.AddNrlLinks(taskGuid);

            if (links != null)
            {
                return links.Select(Convert).ToArray();
            }

            return new Contract.ILinkedAttachmentContract[0];
        }

        /// <summary>
        /// Makes a new wrapper on every call and keeps no cache, so converting the same view object
        /// twice gives two different adapters.
        /// </summary>
        private static Contract.IFileAttachmentContract Convert(AddInView.IFileAttachment file)
        {
            return new FileAttachmentViewToContractAdapter(file);
        }

        private static Contract.ILinkedAttachmentContract Convert(AddInView.ILinkedAttachment link)
        {
            return new LinkedAttachmentViewToContractAdapter(link);
        }

        /// <summary>
        /// Any exception thrown by the view is rethrown as Common.AddInException tagged
        /// "Attachments", with the original exception attached as the inner exception.
        /// </summary>
        public void OpenFile(Contract.IFileAttachmentContract fileAttachment)
        {
            try
            {
                _addInView.OpenFile(new FileAttachmentContractToViewAdapter(fileAttachment));
            }
            catch (Exception ex)
            {
                throw new Common.AddInException("Attachments", ex);
            }
        }

        /// <summary>
        /// Unlike OpenFile, this method lets exceptions from the view pass to the caller unwrapped.
        /// </summary>
        public void OpenLink(Contract.ILinkedAttachmentContract linkedAttachment)
        {
            _addInView.OpenLink(new LinkedAttachmentContractToViewAdapter(linkedAttachment));
        }
    }
}
