using System;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Forms
{
    /// <summary>
    /// Helper class for managing forms resources
    /// </summary>
    public static class FormResourceHelper
    {
        /// <summary>
        /// All three mode dictionaries are removed before one is added, so only one form style is
        /// merged at a time and repeated calls do not stack duplicates.
        /// </summary>
        public static void SwitchFormStylesForAppMode( FormResourceMode resourceMode)
        {
            //Clean up all ResourceDictionary entry for the form now
            CleanResouceDictionaryForAppMode(FormResourceMode.Now);
            //Clean up all ResourceDictionary entry for the nowdesigner
            CleanResouceDictionaryForAppMode(FormResourceMode.NowDesigner);
            //Clean up all ResourceDictionary entry for the profiler
            CleanResouceDictionaryForAppMode(FormResourceMode.Profiling);

            AddCorrectDictionaryForAppMode(resourceMode);
        }

        private static void AddCorrectDictionaryForAppMode(FormResourceMode resourceMode)
        {
            try
            {
                Application app = Application.Current;

                // This can happen during testing, don't bother continuing
                if (app == null)
                {
                    return;
                }

                // Resources from a dictionary merged later override earlier ones with the same
                // key, which is another reason the old ones are removed first.
                app.Resources.MergedDictionaries.Add(new ResourceDictionary()
                {
                    Source = new Uri(GetFormPathForResourceMode(resourceMode))
                });
            }
            catch (NullReferenceException)
            {
            }
        }

        private static void CleanResouceDictionaryForAppMode(FormResourceMode resourceMode)
        {
            try
            {
                Application app = Application.Current;

                // This can happen during testing, don't bother continuing
                if (app == null)
                {
                    return;
                }
               
                // An unknown mode gives an empty path, which matches no dictionary, so nothing is
                // removed.
                string targetPath = GetFormPathForResourceMode(resourceMode);

                // First find the dictionary to remove
                ResourceDictionary dictionaryToRemove = null;
                foreach (var dictionary in app.Resources.MergedDictionaries)
                {
                    // A merged dictionary with no Source throws a null reference here, which the
                    // catch below swallows, so the rest of the scan is skipped.
                    if (dictionary.Source.AbsoluteUri == targetPath)
                    {
                        // If the path appears more than once, only the last match is kept, so one
                        // call removes at most one entry.
                        dictionaryToRemove = dictionary;
                    }
                }

                if (dictionaryToRemove != null)
                {
                    app.Resources.MergedDictionaries.Remove(dictionaryToRemove);
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Gets the dictionary path for corresponding form mode
        /// </summary>
        private static string GetFormPathForResourceMode(FormResourceMode resourceMode)
        {
            if (resourceMode == FormResourceMode.Now)
            {
                return "pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Themes/Forms/forms.now.xaml";
            }

            if (resourceMode == FormResourceMode.Profiling)
            {
                return "pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Themes/Forms/forms.profiling.xaml";
            }

            if (resourceMode == FormResourceMode.NowDesigner)
            {
                return "pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Themes/Forms/forms.nowdesigner.xaml";
            }

            // Callers get an empty string for any other mode; passing that to Uri throws a format
            // error, which the catch in the add method does not handle.
            return string.Empty;
        }
    }
}
