/*
 * Named material category referenced from Material.MaterialCategory, name required and at most 50
 * characters.
 */
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class MaterialCategory : BaseEntity
    {
        public int NumId { get; set; }
        [Required, StringLength(50)]
        public string Name { get; set; }
    }
}
