/*
 * Same member names as OrderedProductStatus, but a separate type needing casts.
 */
namespace Dravovel.Models
{
    public enum WorksheetStatus
    {
        Waiting, InProduction, Ready
    }
}
