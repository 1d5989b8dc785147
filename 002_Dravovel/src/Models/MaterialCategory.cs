using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class MaterialCategory : BaseEntity
    {
        public int NumId { get; set; }
        [Required, StringLength(50)]
        public string Name { get; set; }
    }
}
