/*
 * Holds the LinqToDB columns shared by retail, retail VAT and wholesale invoice line rows. A line
 * belongs to its header through matching MPO and Stevilka values, and its position comes from
 * Zaporedje.
 */
using System;
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs
{
    public abstract class BaseInvoiceItem : BaseDto
    {
        [Column(Name = "Artikel", Length = 25)]
        public string ItemCode { get; set; }
        [Column(Name = "Datum")]
        public DateTime? DateIssued { get; set; }
        [Column(Name = "DavekOdRazlike")]
        public int DavekOdRazlike { get; set; }
        /// <summary>
        /// Quantity and Rabat are non-nullable, so they are always written, as 0 when unset.
        /// </summary>
        [Column(Name = "Kolicina")]
        public decimal Quantity { get; set; }
        [Column(Name = "MPO", Length = 3)]
        public string MPO { get; set; }
        [Column(Name = "NabavnaCena")]
        public decimal? NabavnaCena { get; set; }
        [Column(Name = "NeUpostevajZaDDV")]
        public int? NeUpostevajZaDDV { get; set; }
        [Column(Name = "ProcentDavka")]
        public decimal? ProcentDavka { get; set; }
        [Column(Name = "Rabat")]
        public decimal Rabat { get; set; }
        [Column(Name = "SifraDavka", Length = 2)]
        public string SifraDavka { get; set; }
        [Column(Name = "Stevilka", Length = 10)]
        public string Stevilka { get; set; }
        /// <summary>
        /// Znesek holds the line total with tax and ZnesekBrezDavka the same total without it;
        /// WholesaleInvoiceCreator derives one from the other with the tax rate.
        /// </summary>
        [Column(Name = "Znesek")]
        public decimal? Znesek { get; set; }
        [Column(Name = "ZnesekBrezDavka")]
        public decimal? ZnesekBrezDavka { get; set; }
        /// <summary>
        /// The creators number lines from 1 upward within one invoice.
        /// </summary>
        [Column(Name = "Zaporedje")]
        public int? Zaporedje { get; set; }
    }
}
