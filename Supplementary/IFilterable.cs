/*
 * Implementers must expose a Name string that can be read and set.
 */
namespace Dravovel.Supplementary
{
    public interface IFilterable
    {
        public string Name { get; set; }
    }
}
