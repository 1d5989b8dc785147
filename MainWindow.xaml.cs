/*
 * Hosts every menu screen in one content area. Each menu handler builds a screen's window class
 * only to borrow its root Grid and view model, and SetContent moves that grid into ContentArea. A
 * screen that passes a CurrentContent can refuse a later switch through CanLeave. The static Mw
 * reference lets other code reach the window, for its width or as a dialog owner.
 * RevalidateElements walks a visual tree to force validation before data is saved.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Dravovel.MenuGrids;

namespace Dravovel
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// This is assigned in the constructor, so any static use before the window exists throws a
        /// null reference exception.
        /// </summary>
        public static MainWindow Mw { get; private set; } = null!;

        /// <summary>
        /// Every SetContent call that goes ahead replaces this value, so a screen opened without a
        /// guard clears the guard of the previous screen.
        /// </summary>
        private static CurrentContent? current;

        public MainWindow()
        {
            InitializeComponent();
            Mw = this;
        }

        /// <summary>
        /// Takes grid out of its screen's Window and shows it with vm as DataContext, once the
        /// shown screen lets go.
        /// </summary>
        public static void SetContent(object vm, Grid grid, CurrentContent? current = null)
        {
            // When the shown screen's CanLeave returns false, nothing changes: the content area
            // and the guard both stay as they are.
            if (MainWindow.current?.CanLeave != null && !MainWindow.current.CanLeave())
                return;
            // An element can have only one parent, so the grid is detached from its window or
            // content host first; otherwise placing it in ContentArea would fail.
            if (grid.Parent is Window window)
                window.Content = null;
            else if (grid.Parent is ContentControl parent)
                parent.Content = null;
            // Setting DataContext on the grid itself makes its bindings resolve against vm,
            // wherever the grid is hosted.
            grid.DataContext = vm;
            Mw.ContentArea.Content = grid;
            MainWindow.current = current;
        }

        private void CustomerList_Click(object sender, RoutedEventArgs e)
        {
            var screen = new CustomerList();
            SetContent(screen.Vm, screen.CustomerListGrid);
        }

        private void Fabrics_Click(object sender, RoutedEventArgs e)
        {
            var screen = new Fabrics();
            SetContent(screen.Vm, screen.FabricsGrid);
        }

        private void ProductList_Click(object sender, RoutedEventArgs e)
        {
            var screen = new ProductList();
            SetContent(screen.Vm, screen.ProductListGrid);
        }

        private void ProductTypeWindow_Click(object sender, RoutedEventArgs e)
        {
            var screen = new ProductTypeWindow();
            SetContent(screen.Vm, screen.ProductTypeGrid);
        }

        private void NewProductEx_Click(object sender, RoutedEventArgs e)
        {
            var screen = new NewProductEx();
            // Among these handlers, only this one passes a CurrentContent, so only this screen can
            // stop a later menu click from replacing it.
            SetContent(screen.Vm, screen.NewProductExGrid, screen.CurrentContent);
        }

        private void NewProduct_Click(object sender, RoutedEventArgs e)
        {
            var screen = new NewProduct();
            SetContent(screen.Vm, screen.NewProductGrid);
        }

        private void ProductPricing_Click(object sender, RoutedEventArgs e)
        {
            var screen = new ProductPricing();
            SetContent(screen.Vm, screen.ProductPricingGrid);
        }

        private void Orders_Click(object sender, RoutedEventArgs e)
        {
            var screen = new Orders();
            SetContent(screen.Vm, screen.OrdersGrid);
        }

        private void OpenOrders_Click(object sender, RoutedEventArgs e)
        {
            var screen = new OpenOrders();
            SetContent(screen.Vm, screen.OpenOrdersGrid);
        }

        private void ProductionList_Click(object sender, RoutedEventArgs e)
        {
            var screen = new ProductionList();
            SetContent(screen.Vm, screen.ProductionListGrid);
        }

        /// <summary>
        /// This is the rendered width, which is 0 until layout has run.
        /// </summary>
        public static double GetContentSize()
        {
            return Mw.ContentArea.ActualWidth;
        }

        /// <summary>
        /// Pushes every binding under element back to its source, so that validation runs on
        /// fields never edited. True when nothing under element has a validation error.
        /// </summary>
        public static bool RevalidateElements(DependencyObject element)
        {
            var valid = true;
            var properties = element.GetLocalValueEnumerator();
            while (properties.MoveNext())
            {
                // OneWay and OneTime bindings cannot write back to the source, so only the other
                // bindings are pushed. UpdateSource runs their validation even when the user never
                // edited the field.
                var expression = BindingOperations.GetBindingExpression(element, properties.Current.Property);
                if (expression != null && expression.ParentBinding.Mode != BindingMode.OneWay && expression.ParentBinding.Mode != BindingMode.OneTime)
                    expression.UpdateSource();
            }
            // The error flag is read after this element's own bindings were pushed, so new errors
            // count. Because &= on bool does not short-circuit, every child subtree is still
            // revalidated after the first failure.
            valid &= !Validation.GetHasError(element);
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                valid &= RevalidateElements(VisualTreeHelper.GetChild(element, i));
            return valid;
        }
    }
}
