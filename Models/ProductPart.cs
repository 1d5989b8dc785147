using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Part of a product made from one material.
    /// </summary>
    public partial class ProductPart : BaseEntity
    {
        public int NumId { get; set; }
        /// <summary>
        /// Pula négyzet méter vagy rudazat hossz
        /// </summary>
        public decimal MaterialQuantity { get; set; }
        /// <summary>
        /// Pula négyzet méter vagy rúdazat hossz egységár
        /// </summary>
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Name and ShortName carry no length limit, unlike most names in this model.
        /// </summary>
        public string Name { get; set; }
        public string ShortName { get; set; }
        public bool Starred { get; set; }
        public Material Material { get; set; }
        /// <summary>
        /// Both nullable
        ///     Product is nullable!
        ///     ProductEx2 is nullable!
        /// If Product is null then ProductEx2 must be set!
        /// If ProductEx2 is null then Product must be set!
        /// </summary>
        public Product Product { get; set; }
        /// <summary>
        /// Both nullable
        /// </summary>
        public ProductEx2 ProductEx2 { get; set; }
        /// <summary>
        /// Virtual, so EF Core can lazy-load it when proxies are enabled.
        /// </summary>
        public virtual ICollection<OrderedProductPart> OrderedProductParts { get; set; }
        public virtual ICollection<ProductPartSize> ProductPartSizes { get; set; }
    }
}
