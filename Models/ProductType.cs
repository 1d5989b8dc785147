/*
 * Entity for a product type with a numeric id, a kind and its products. Its name is required and
 * may be at most 150 characters long.
 */
using Dravovel.Db;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class ProductType : BaseEntity
    {
        public int NumId { get; set; }
        public ProdType ProdType { get; set; }  //0 = normál, 1 = multisys, 2 = macrodevice
        [Required, StringLength(150)]
        public string Name { get; set; }
        public List<Product> Products { get; set; }
    }
}
