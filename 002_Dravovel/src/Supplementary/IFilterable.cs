namespace Dravovel.Supplementary
{
    /// <summary>
    /// Name is the only member, so it is all this interface exposes.
    /// </summary>
    public interface IFilterable
    {
        string Name { get; set; }
    }
}
