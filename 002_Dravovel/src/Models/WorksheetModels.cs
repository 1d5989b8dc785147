using System.Xml.Serialization;
using Dravovel.Supplementary;

namespace Dravovel.Models
{
    /// <summary>
    /// Same members and numbers as OrderedProductStatus, but a separate type. A cast between them
    /// relies on the order matching.
    /// </summary>
    public enum WorksheetStatus
    {
        Waiting,
        InProduction,
        Ready
    }

    public enum OrderedProductStatus
    {
        Waiting,
        InProduction,
        Ready
    }
}
