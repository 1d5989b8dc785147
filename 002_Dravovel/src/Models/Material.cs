using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class Material : BaseEntity
    {
        public int NumId { get; set; }
        [Required, StringLength(128)]
        public string Name { get; set; }
        public short Unit { get; set; }     //0=démák, 1=pár, 2=méter, 3=perc
        public MaterialCategory MaterialCategory { get; set; }
        public decimal Price { get; set; }      //bruttó ár
        public decimal NetPrice { get; set; }   //nettó ár
        public int SortOrder { get; set; }      //Típuson belüli lista sorrend (fix)
        public int Quantity { get; set; }       //Mennyiség a kiszerelés egysége
        public int Vat { get; set; }
        public bool ReadyMade { get; set; }     //Készterméken van csak az alkatrésznek ára, ez nem jelenik meg a dispozitíven

        public virtual ICollection<ProductPart> ProductParts { get; set; }
    }
}
