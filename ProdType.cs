/*
 * Numbers are explicit and skip 6 and 10 to 49; Unknown 0 is the default.
 */
namespace Dravovel
{
    public enum ProdType
    {
        Unknown = 0,
        Franciaagy = 1,
        Hevero = 2,
        Fotel = 3,
        Szovet = 4,
        Kanape = 5,
        SarokKarral = 7,
        SarokKarTamla = 8,
        Matrac = 9,
        Sarok = 50
    }
}
