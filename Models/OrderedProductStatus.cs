/*
 * Implicit values Waiting 0, InProduction 1, Ready 2; default is Waiting.
 */
namespace Dravovel.Models
{
    public enum OrderedProductStatus
    {
        Waiting, InProduction, Ready
    }
}
