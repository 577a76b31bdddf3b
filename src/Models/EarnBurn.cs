/*
 * Models a paged earn-and-burn listing. EarnBurnPagings carries a total count and a page of
 * EarnBurnDatas rows, and EarnBurnFilters holds the region and area office filter values. Each row
 * keeps its point counts as ints and exposes formatted strings that are recomputed from them each
 * time they are read.
 */
using System.Collections.Generic;

namespace DormeDex.Models
{
    public class EarnBurnFilters
    {
        public int propertyregion { get; set; }
        public string propertyareaoffice { get; set; }
        public List<object> propertyregionvalues { get; set; }
        public List<object> propertyareaofficevalues { get; set; }
    }

    public class GetEarnBurnList
    {
    }

    public class EarnBurnPagings
    {
        public int total { get; set; }
        public List<EarnBurnDatas> values { get; set; }
        public bool success { get; set; }

    }

    public class EarnBurnDatas
    {
        public int id { get; set; }
        public string username { get; set; }
        public string membershipid { get; set; }
        public string retailershopgaragename { get; set; }
        public int pointsawarded { get; set; }
        public int pointsredeemed { get; set; }

        public bool showRetailer { get; set; }
        public bool showGarage { get; set; }

        public int pointbalance { get; set; }
        /// <summary>
        /// Prefixes a space and appends " Points", so a balance of 120 reads " 120 Points". The two
        /// properties below follow the same pattern for redeemed and awarded points.
        /// </summary>
        public string displaypointbal { get
            {
                return " " + pointbalance.ToString() + " Points";
            }
        }
        public string displaypointsredeemed
        {
            get
            {
                return " " + pointsredeemed.ToString() + " Points";
            }
        }
        public string displaypointsawarded
        {
            get
            {
                return " " + pointsawarded.ToString() + " Points";
            }
        }
    }
}
