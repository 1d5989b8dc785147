namespace Dravovel.Modals
{
    public partial class AddNewProductTypeModal
        : System.Windows.Window
    {
    }
}
