/*
 * Groups a ProductProperty and a ProductCategory with three label strings; the strings stay null
 * until set.
 */
using Dravovel.Models;

namespace Dravovel.MenuGrids
{
    public class PropertyWithLabel
    {
        public ProductProperty Property { get; set; }
        public ProductCategory Category { get; set; }
        public string Label1 { get; set; }
        public string Label2 { get; set; }
        public string Label3 { get; set; }
    }
}
