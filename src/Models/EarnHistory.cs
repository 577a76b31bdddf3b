/*
 * EarnHistoryPaging returns a total and a page of EarnHistoryData rows. Each row holds one
 * transaction, with its date, description and points, plus state for expanding its description.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace DormeDex.Models
{
    public class EarnHistoryPaging
    {
        public int total { get; set; }
        public List<EarnHistoryData> values { get; set; }
        public bool success { get; set; }
    }

    public class EarnHistoryFilters
    {
        public int propertystartdate { get; set; }
        public string propertyenddate { get; set; }
        public List<object> propertystartdatevalues { get; set; }
        public List<object> propertyenddatevalues { get; set; }
        public bool propertysearch { get; set; }
        public bool propertysearchvalues { get; set; }
    }

    public class EarnHistoryData
    {
        /// <summary>
        /// The string is assigned through ImageSource's implicit conversion, so each row starts out
        /// with the expand.png image.
        /// </summary>
        public ImageSource descriptionImage { get; set; } = "expand.png";
        public int Id { get; set; }
        public DateTime transactiondate { get; set; }
        /// <summary>
        /// Formats the date as a two-digit day, an abbreviated month name and a four-digit year,
        /// taking the month names from the current culture.
        /// </summary>
        public string transactiondateFormat { get { return transactiondate.ToString("dd MMM yyyy"); } }
        public string description { get; set; }
        public int points { get; set; }
        public string pointslabel { get; set; }
        public bool DescriptionShow { get; set; }

    }
}
