namespace Dravovel.Supplementary
{
    /// <summary>
    /// One entry of an ExtendedComboBox: shown Text and the Data it stands for.
    /// </summary>
    public class ExtendedComboEntry
    {
        public string? Text { get; set; }
        public object? Data { get; set; }

        public override string? ToString() => Text;
    }
}
