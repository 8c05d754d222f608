/*
 * Maps article rows (Artikel), with an association to TaxRate resolved by tax code and an unmapped
 * Active flag.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("Artikel")]
public class Item : BaseDto
{
    [Column(Name = "Artikel")]
    public string? Code { get; set; }

    [Column(Name = "SifraDavka")]
    public string? TaxRateCode { get; set; }

    [Column(Name = "Enota")]
    public string? Unit { get; set; }

    [Column(Name = "Opis")]
    public string? Name { get; set; }

    [Column(Name = "NeUporabljaj")]
    public int? DoNotUse { get; set; }

    [Column(Name = "DatumVnosa")]
    public string? Updated { get; set; }

    /// <summary>
    /// True only when DoNotUse is exactly 0. A null value compares false, so such items count as
    /// inactive.
    /// </summary>
    public bool Active { get { return DoNotUse == 0; } }

    [Column(Name = "Davek")]
    public decimal TaxRateValue { get; set; }

    [Column(Name = "Vrsta")]
    public string? CategoryName { get; set; }

    [Column(Name = "CenaZDavkom")]
    public decimal? PriceWithTax { get; set; }

    [Column(Name = "InternetDA")]
    public bool Published { get; set; }

    [Column(Name = "BarKoda")]
    public string? EanCode { get; set; }

    /// <summary>
    /// nameof(Code) yields the string Code, which LinqToDB matches against the TaxRate member of
    /// that name.
    /// </summary>
    [Association(ThisKey = nameof(TaxRateCode), OtherKey = nameof(Code))]
    public TaxRate? TaxRate { get; set; }
}
