using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Regions;
using Moq;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Infrastructure;
using Xunit;

namespace TalraLio.Recorder.Tests
{
    /// <summary>
    /// Jobs 5 and 6: each context the recorder shell publishes (Default, Mini, Proofreading, Split) loads the
    /// content views registered under the names RecorderModule registers them with, without throwing. (The
    /// context manager's own switch names the recorder's WPF views, which do not load under Mono.)
    /// </summary>
    public class RecorderContextTests
    {
        private class TaskView { }
        private class SplitView { }

        [Fact]
        public void TheContextsTheShellPublishesLoadTheViewsRegisteredForThem()
        {
            var loaded = new List<Type>();
            var regionManager = new Mock<IRegionManager>();
            regionManager.Setup(r => r.RegisterViewWithRegion(RecorderRegionNames.ContentRegion, It.IsAny<Type>()))
                .Callback<string, Type>((region, view) => loaded.Add(view)).Returns(regionManager.Object);
            var recorderRegionManager = new RecorderRegionManager(regionManager.Object);
            recorderRegionManager.RegisterViewWithRegion(RecorderRegionNames.ContentRegion, typeof(TaskView), RecorderContext.Default, RecorderContext.Dictation);
            recorderRegionManager.RegisterViewWithRegion(RecorderRegionNames.ContentRegion, typeof(SplitView), RecorderContext.TypistReviewDictation);

            recorderRegionManager.LoadViews(RecorderContext.Mini);
            recorderRegionManager.LoadViews(RecorderContext.Proofreading);
            recorderRegionManager.LoadViews(RecorderContext.Split);
            recorderRegionManager.LoadViews(RecorderContext.Default);

            Assert.Equal(new[] { typeof(TaskView), typeof(SplitView) }, loaded.ToArray());
        }
    }
}
