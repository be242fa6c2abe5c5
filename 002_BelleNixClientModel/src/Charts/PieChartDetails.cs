/*
 * Holds one pie-chart slice: a label, an email count and a percentage stored as a string rather
 * than a number.
 */
namespace BelleNix.Client.Model.Charts
{
    public class PieChartDetails
    {
        public string Label { get; set; }
        public int Emails { get; set; }
        public string Percentage { get; set; }
    }
}
