/*
 * Maps tax rate rows (PrometniDavek). Item reaches them through its TaxRate association, which
 * matches Item.TaxRateCode to Code.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "PrometniDavek")]
public class TaxRate
{
    [Column(Name = "Sifra")]
    public string? Code { get; set; }

    [Column(Name = "Procent")]
    public decimal Percent { get; set; }

    [Column(Name = "VrstaDavka")]
    public int TaxRateType { get; set; }

    [Column(Name = "Drzava")]
    public string? CountryCode { get; set; }
}
