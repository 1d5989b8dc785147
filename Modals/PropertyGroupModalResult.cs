/*
 * Plain data holder pairing a text value with a flag saying whether it affects price.
 */
using Microsoft.EntityFrameworkCore;
using Dravovel.MenuGrids;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public class PropertyGroupModalResult
    {
        public bool AffectsPrice { get; set; }
        public string Text { get; set; }
    }
}
