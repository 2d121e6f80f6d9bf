/*
 * Runs searches on a given TaskScheduler through a pluggable strategy and keeps one running list
 * of results. Each RequestData call first records its condition as the latest one. The background
 * task queries and converts the data, then merges it into CurrentSearchResults only if no newer
 * request replaced that condition in the meantime. The list is reset when the search term or
 * parameter changes, and otherwise grows with new, non-duplicate options, which lets later pages
 * add to earlier ones. Strategy errors are passed on through the Error event.
 */
namespace TalraLio.Client.Forms.DataProviders
{
    using TalraLio.Client.Common.Infrastructure.Forms;
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
    using TalraLio.Client.Forms.DataProviders.Interfaces;
    using TalraLio.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public class SearchDataProvider<T> : ISearchDataProvider<T> where T : SearchCondition
    {
        /// <summary>
        /// Decides the thread on which searches run and on which DataReceived is raised.
        /// </summary>
        private readonly TaskScheduler _taskScheduler;
        private readonly IDataProviderStrategy<T> _dataProviderStrategy;

        /// <summary>
        /// Starts with an empty handler, so OnError can raise it without a null check, unlike
        /// DataReceived.
        /// </summary>
        public event Action<ErrorCode> Error = (x => { });

        public SearchDataProvider(TaskScheduler taskScheduler, IDataProviderStrategy<T> dataProviderStrategy)
        {
            if (taskScheduler == null)
            {
                throw new ArgumentNullException("taskScheduler");
            }

            if (dataProviderStrategy == null)
            {
                throw new ArgumentNullException("dataProviderStrategy");
            }

            this._taskScheduler = taskScheduler;
            this._dataProviderStrategy = dataProviderStrategy;
            // Subscribed for the provider's lifetime. No matching unsubscribe appears in this
            // class.
            this._dataProviderStrategy.Error += OnError;
            this.CurrentSearchResults = new List<FormFieldOption>();
        }

        public T LastSearchCondition { get; set; }
        public string LastSuccessfulSearchTerm { get; set; }
        public object LastSearchParam { get; set; }

        public void Clear()
        {
            this.LastSearchCondition = null;
            this.LastSuccessfulSearchTerm = string.Empty;
            // Empty string matches the parameter the parameterless RequestData passes. An empty
            // LastSuccessfulSearchTerm forces the next result set to replace the list.
            this.LastSearchParam = string.Empty;
            this.CurrentSearchResults.Clear();
        }

        public IList<FormFieldOption> CurrentSearchResults { get; set; } 

        public void RequestData(T searchCondition, object param)
        {
            // Set before the task starts, so any request still running sees a different reference
            // and drops its results.
            this.LastSearchCondition = searchCondition;
            IEnumerable<FormFieldOption> results = null;
            this._dataProviderStrategy.CurrentSearchCondition = searchCondition.SearchTerm;

            var searchTask = new Task(() =>
            {
                try
                {
                    var retrievedData = _dataProviderStrategy.GetData(searchCondition, param);
                    // Select is lazy, so ConvertRetrievedData actually runs during the merge loop
                    // below, outside this try block.
                    results = retrievedData.Select(_dataProviderStrategy.ConvertRetrievedData);
                }
                catch (Exception)
                {
                    if (DataReceived != null)
                    {
                        // On failure, subscribers get an empty list, but CurrentSearchResults and
                        // the last-search state are left unchanged.
                        this.DataReceived(new List<FormFieldOption>());
                    }

                    return;
                }

                // Compared by reference. A result that arrives after a newer request started is
                // ignored completely.
                if (ReferenceEquals(this.LastSearchCondition, searchCondition))
                {
                    // LastSearchParam is an object, so != compares references: an equal but
                    // separate parameter object still counts as a change and clears the list.
                    if (this.LastSuccessfulSearchTerm == string.Empty || this.LastSuccessfulSearchTerm != searchCondition.SearchTerm || this.LastSearchParam != param)
                    {
                        this.CurrentSearchResults.Clear();
                    }

                    // Only options not already present by Equals are added. SingleOrDefault throws
                    // if the list ever holds two equal entries.
                    foreach (var option in results.Where(result => CurrentSearchResults.SingleOrDefault(x => x.Equals(result)) == null))
                    {
                        this.CurrentSearchResults.Add(option);
                    }
                    
                    if (DataReceived != null)
                    {
                        this.DataReceived(this.CurrentSearchResults);
                    }

                    // Recorded only after a successful merge, so the next call with the same term
                    // and parameter appends instead of replacing.
                    this.LastSuccessfulSearchTerm = searchCondition.SearchTerm;
                    this.LastSearchParam = param;
                }
            });

            searchTask.Start(this._taskScheduler);
        }

        public void RequestData()
        {
            // Needs T to have a public parameterless constructor, or Activator throws. It searches
            // with a default condition and an empty parameter.
            RequestData((T) Activator.CreateInstance(typeof(T)), string.Empty);
        }

        public void RequestDataForUser(Guid userId)
        {
            // Runs the same default search as the parameterless overload.
            RequestData((T)Activator.CreateInstance(typeof(T)), string.Empty);
        }

        public void RequestData(string parentValue)
        {
            throw new NotSupportedException();
        }

        public bool ValidateData(string value, Guid? parentId = null, string parentValue = "")
        {
            return this._dataProviderStrategy.ValidateData(value, parentId, parentValue);
        }

        public event Action<IEnumerable<FormFieldOption>> DataReceived;

        private void OnError(ErrorCode errorCode)
        {
            Error(errorCode);
        }
    }
}
