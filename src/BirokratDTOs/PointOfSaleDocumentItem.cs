/*
 * Maps receipt line rows (POSRacuniSpecifikacija). Each row names its receipt through
 * DocumentNumber and MPO, and its article through ItemCode.
 */
using System;
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("POSRacuniSpecifikacija")]
public class PointOfSaleDocumentItem : BaseDto
{
    [Column(Name = "Artikel")]
    public string? ItemCode { get; set; }

    [Column(Name = "Cena")]
    public decimal? Cena { get; set; }

    [Column(Name = "Datum")]
    public DateTime? DateIssued { get; set; }

    [Column(Name = "DatumDodajanja")]
    public DateTime? DatumDodajanja { get; set; }

    /// <summary>
    /// Quantity, Cena and Znesek are all nullable here, unlike the non-nullable Quantity on
    /// CreditNoteItem, so sums over them need null handling.
    /// </summary>
    [Column(Name = "Kolicina")]
    public decimal? Quantity { get; set; }

    [Column(Name = "MPO")]
    public string? MPO { get; set; }

    [Column(Name = "OnemogociPopust")]
    public int? OnemogociPopust { get; set; }

    [Column(Name = "Opis")]
    public string? Opis { get; set; }

    [Column(Name = "OtroskiPopust")]
    public int? OtroskiPopust { get; set; }

    [Column(Name = "Popust")]
    public int? Popust { get; set; }

    [Column(Name = "SamostojenIzpis")]
    public int? SamostojenIzpis { get; set; }

    /// <summary>
    /// Holds a tax code of the same kind as Item.TaxRateCode and TaxRate.Code, but this class
    /// declares no association to TaxRate.
    /// </summary>
    [Column(Name = "SifraDavka")]
    public string? TaxRateCode { get; set; }

    [Column(Name = "SifraPopusta")]
    public int? SifraPopusta { get; set; }

    [Column(Name = "Stevilka")]
    public long? DocumentNumber { get; set; }

    [Column(Name = "SteviloOseb")]
    public int? SteviloOseb { get; set; }

    [Column(Name = "Znesek")]
    public decimal? Znesek { get; set; }
}
