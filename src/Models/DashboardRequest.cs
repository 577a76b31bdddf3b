/*
 * Dashboard wraps a success flag and DashboardValues, whose dashboards list holds text/value pairs
 * alongside a banner, a quiz link, store version strings and eligibility flags.
 */
using System.Collections.Generic;

namespace DormeDex.Models
{
    public class DashboardPoints
    {
        public string text { get; set; }
        public string value { get; set; }
    }

    public class Dashboard
    {
        public DashboardValues values { get; set; }
        public bool success { get; set; }
    }

    public class DashboardValues
    {
        public List<DashboardPoints> dashboards { get; set; }
        /// <summary>
        /// This and the other object-typed members hold whatever the deserializer yields, with no
        /// fixed shape, and must be cast before use.
        /// </summary>
        public object coupondashboards { get; set; }
        public string banner { get; set; }
        public object banner2 { get; set; }
        public bool iskycsubmitted { get; set; }
        public object profilecompletionpercentage { get; set; }
        public object Garagephoto { get; set; }
        public string quizlink { get; set; }
        public string playstoreversion { get; set; }
        public string applestoreversion { get; set; }
        public bool Eligibility { get; set; }
        public bool ScratchedStatus { get; set; }
        public bool Result { get; set; }
    }
}
