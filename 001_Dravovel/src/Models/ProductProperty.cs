namespace Dravovel.Models
{
    /// <summary>
    /// A single selectable value such as one option within a property group; products and labels
    /// link to it through their own collections.
    /// </summary>
    public class ProductProperty : Dravovel.Db.BaseEntity
    {
        public string Name { get; set; }
        public Dravovel.Models.ProductPropertyGroup Group { get; set; }
        public System.Collections.Generic.ICollection<Dravovel.Models.ProductEx2> ProductExs { get; set; }
        public System.Collections.Generic.ICollection<Dravovel.Models.ProductLabel> Labels { get; set; }
        public ProductProperty() { }
    }
    /// <summary>
    /// Priority orders groups; AffectsNorm and AffectsPrice mark whether choosing a property here
    /// changes material norm or price.
    /// </summary>
    public class ProductPropertyGroup : Dravovel.Db.BaseEntity
    {
        public string Name { get; set; }
        public int Priority { get; set; }
        public bool AffectsNorm { get; set; }
        public bool AffectsPrice { get; set; }
        public virtual System.Collections.Generic.ICollection<ProductProperty> ProductProperties { get; set; }
        public virtual System.Collections.Generic.ICollection<ProductCategory> Types { get; set; }
        public ProductPropertyGroup() { }
    }
    public class ProductType : Dravovel.Db.BaseEntity
    {
        public int NumId { get; set; }
        public Dravovel.Models.ProdType ProdType { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(150)]
        public string Name { get; set; }
        public System.Collections.Generic.List<Product> Products { get; set; }
        public ProductType() { }
    }
    /// <summary>
    /// One physical label record, tracking printing and scanning state for an ordered product
    /// instance.
    /// </summary>
    public class ReadyProductLabel : Dravovel.Db.BaseEntity
    {
        public bool IsScanned { get; set; }
        public bool IsPrinted { get; set; }
        /// <summary>
        /// Null until the label's QR code is scanned; ManualTimestamp is set separately for manual
        /// confirmation.
        /// </summary>
        public System.DateTime? ScanTimestamp { get; set; }
        public System.DateTime? ManualTimestamp { get; set; }
        public string QrText { get; set; }
        public Dravovel.Models.OrderedProduct OrderedProduct { get; set; }
        public Dravovel.Models.ProductInstance ProductInstance { get; set; }
        public Dravovel.Models.ProductLabel ProductLabel { get; set; }
        public ReadyProductLabel() { }
    }
}
