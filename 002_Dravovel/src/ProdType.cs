namespace Dravovel
{
    /// <summary>
    /// Numbers are explicit and have gaps (no 6, and Sarok is 50). Never renumber or assume a
    /// contiguous range.
    /// </summary>
    public enum ProdType
    {
        Unknown = 0,
        Franciaagy = 1,
        Hevero = 2,
        Fotel = 3,
        Szovet = 4,
        Kanape =5,
        SarokKarral = 7,
        SarokKarTamla =8,
        Matrac=9,
        Sarok = 50
    }
}
