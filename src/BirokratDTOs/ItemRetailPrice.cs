/*
 * Maps per-article retail price rows (ArtikelMPCene), keyed by ItemCode.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("ArtikelMPCene")]
public class ItemRetailPrice : BaseDto
{
    [Column(Name = "CenaZDavkom")]
    public decimal? PriceWithTax { get; set; }

    [Column(Name = "Artikel")]
    public string? ItemCode { get; set; }

    [Column(Name = "OznakaMP")]
    public string? OznakaMP { get; set; }

    [Column(Name = "Velja")]
    public int?  Velja { get; set; }

    /// <summary>
    /// A null Velja counts as active. Otherwise only -1 does, so 0 reads as false.
    /// </summary>
    public bool Active { get { return Velja.HasValue ? Velja == -1 : true; } }
}
