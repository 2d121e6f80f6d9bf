/*
 * Applies DevExpress theme names to a fixed set of newly created WPF controls on a dedicated
 * scheduler and exposes the work as one shared Task<bool>. StartPreloading builds and starts the
 * task once under a lock. SetTheme checks the shared cancellation token before each control, and
 * CancelPreloading signals that token. A separate helper runs the static constructors of an
 * assembly's exported types, logging each failure and moving on.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using TalraLio.Client.API;
using TalraLio.Client.API.Schedulers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Ribbon;

namespace TalraLio.Client.Shell.Initialisation
{
    [ExcludeFromCodeCoverage]
    public class DevExpressPreloader : IPreloader
    {
        private const string DevExpressTheme = "TalraLio5";
        private const string NowWindowTheme = "Office2016ColorfulSE";
        private readonly object _taskLock = new object();
        private Task<bool> _setThemesTask;
        private CancellationTokenSource _cancellationTokenSource;
        private readonly ILoggerService _loggerService;

        public DevExpressPreloader(ISession session)
        {
            _loggerService = session.GetService<ILoggerService>();
        }

        /// <summary>
        /// Only the first call creates and starts the task; every later call gets that same task
        /// back.
        /// </summary>
        public Task<bool> StartPreloading() 
        {
            lock (_taskLock)
            {
                if (_setThemesTask != null)
                {
                    return _setThemesTask;
                }

                _cancellationTokenSource = new CancellationTokenSource();

                // Because the token is also passed to the Task constructor, a cancel that arrives
                // before the body starts leaves the task Canceled rather than returning false.
                // Once the body is running, a cancel surfaces at the next SetTheme as an
                // OperationCanceledException, which the catch turns into false.
                _setThemesTask = new Task<bool>(() =>
                {
                    try
                    {
                        SetTheme(new TextEdit(), _cancellationTokenSource.Token, DevExpressTheme);
                        SetTheme(new DockLayoutManager(), _cancellationTokenSource.Token, DevExpressTheme);
                        SetTheme(new BarManager(), _cancellationTokenSource.Token, DevExpressTheme);
                        SetTheme(new LayoutPanel(), _cancellationTokenSource.Token, DevExpressTheme);
                        SetTheme(new NavigationPaneView(), _cancellationTokenSource.Token, DevExpressTheme);
                        SetTheme(new LayoutGroup(), _cancellationTokenSource.Token, DevExpressTheme);
                        SetTheme(new RibbonStatusBarControl(), _cancellationTokenSource.Token, DevExpressTheme);
                        SetTheme(new DXRibbonWindow(), _cancellationTokenSource.Token, DevExpressTheme);
                        // A second DXRibbonWindow is themed with NowWindowTheme, so that control
                        // type has both themes applied.
                        SetTheme(new DXRibbonWindow(), _cancellationTokenSource.Token, NowWindowTheme);
                        SetTheme(new GridControl(), _cancellationTokenSource.Token, DevExpressTheme);
                        SetTheme(new TableView(), _cancellationTokenSource.Token, DevExpressTheme);
                        return true;
                    }
                    catch (Exception e)
                    {
                        _loggerService.Debug(e, "Preloading DevExpress Failed");
                        return false;
                    }
                }, _cancellationTokenSource.Token);

                // WPF elements must be created on an STA thread, so the body runs on a new
                // StaTaskScheduler rather than the default thread-pool scheduler.
                TaskScheduler taskScheduler = new StaTaskScheduler(1);
                _setThemesTask.Start(taskScheduler);
            }
            return _setThemesTask;
        }

        /// <summary>
        /// Cancellation is checked only before a theme is set, so a cancel takes effect between
        /// controls, never part-way through one; a null token skips the check.
        /// </summary>
        private static void SetTheme(DependencyObject dependencyObject, CancellationToken? cancellationToken = null, string themeName = DevExpressTheme)
        {
            if (cancellationToken != null)
            {
                HandleCancellation(cancellationToken.Value);
            }

            ThemeManager.SetThemeName(dependencyObject, themeName);
        }

        private static void HandleCancellation(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Checks cancellation once up front, then runs each exported type's static constructor; a
        /// failing constructor is logged at Debug and the loop continues with the next type.
        /// </summary>
        private void RunTypeInitializers(Assembly assembly, CancellationToken? cancellationToken = null)
        {
            if (cancellationToken != null)
            {
                HandleCancellation(cancellationToken.Value);
            }

            foreach (var type in assembly.GetExportedTypes())
            {
                try
                {
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                }
                catch (Exception e)
                {
                    _loggerService.Debug(e, $"Preload: Failed to run class constructor for {type.FullName}");
                }
            }
        }

        /// <summary>
        /// Like the database preloader, this reads the token source and task that StartPreloading
        /// creates, so that call must have run first.
        /// </summary>
        public void CancelPreloading()
        {
            lock (_taskLock)
            {
                if (!_cancellationTokenSource.IsCancellationRequested && !_setThemesTask.IsCompleted)
                {
                    _cancellationTokenSource.Cancel();
                }
            }
        }
    }
}
