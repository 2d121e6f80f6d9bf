/*
 * Copies a caller's metric dictionary into an SDK item's Metrics, skipping a null item or a null
 * dictionary, and returns the item for chaining.
 */
namespace TalraLio.Client.API.Telemetry.ApplicationInsights
{
    using System.Collections.Generic;
    using Microsoft.ApplicationInsights.DataContracts;

    public static class SupportMetricsExtensions
    {
        public static ISupportMetrics AddAll(this ISupportMetrics supportMetrics, IDictionary<string, double> metrics)
        {
            if (supportMetrics != null && metrics != null)
            {
                foreach (var item in metrics)
                {
                    // Indexer assignment, so a repeated key overwrites the existing metric instead
                    // of throwing.
                    supportMetrics.Metrics[item.Key] = item.Value;
                }
            }

            return supportMetrics;
        }
    }

}
