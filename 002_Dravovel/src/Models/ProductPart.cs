using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class ProductPart : BaseEntity
    {
        public int NumId { get; set; }
        public decimal MaterialQuantity { get; set; } //Egy termékre külön az anyagmennyiség
        public decimal UnitPrice { get; set; }
        public string Name { get; set; }                    //ha ez üres akkor a material nevét használjuk a collect-nél és a printnél
        public string ShortName { get; set; }               //Rövid név a címkén
        public bool Starred { get; set; }                   //Csillaggal jelölt alkatrész
        public Material Material { get; set; }             //material többször is felhasználható - api-nál fontos
        public Product Product { get; set; }                //Product to which part belongs to
        public ProductEx2 ProductEx2 { get; set; }

        public virtual ICollection<OrderedProductPart> OrderedProductParts { get; set; }
        public virtual ICollection<ProductPartSize> ProductPartSizes { get; set; }
    }
}
