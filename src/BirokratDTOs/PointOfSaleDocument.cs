/*
 * Maps point-of-sale receipt headers (POSRacuni). Lines and payments are separate entities,
 * PointOfSaleDocumentItem and PointOfSaleDocumentPayment. They carry DocumentNumber and MPO
 * columns of the same types, so queries link a receipt to its rows by those values.
 */
using System;
using LinqToDB;
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("POSRacuni")]
public class PointOfSaleDocument : BaseDto
{
    [Column(Name = "DatumIzstavitve")]
    public DateTime? DateIssued { get; set; }

    /// <summary>
    /// The entry date is text, while DateIssued is a DateTime.
    /// </summary>
    [Column(Name = "DatumVnosa")]
    public string? RecordEntryDate { get; set; }

    [Column(Name = "DDV")]
    public int? DDV { get; set; }

    [Column(Name = "Dobavnica")]
    public decimal? DeliveryFormAmount { get; set; }

    [Column(Name = "Kupec")]
    public string? BusinessPartnerCode { get; set; }

    [Column(Name = "MPO")]
    public string? MPO { get; set; }

    [Column(Name = "NazivKupca")]
    public string? BusinessPartnerName { get; set; }

    [Column(Name = "PrenosVMP")]
    public decimal? PrenosVMP { get; set; }

    [Column(Name = "Receptor")]
    public int? Receptor { get; set; }

    [Column(Name = "Reprezentanca")]
    public decimal? Reprezentanca { get; set; }

    [Column(Name = "Reprezentanca1")]
    public decimal? Reprezentanca1 { get; set; }

    /// <summary>
    /// This number is numeric (long?), whereas TNumberedDocument.Number is a string of length 10,
    /// so comparing it with those documents needs a conversion.
    /// </summary>
    [Column(Name = "Stevilka")]
    public long? DocumentNumber { get; set; }

    [Column(Name = "TaxFree")]
    public int? TaxFree { get; set; }

    [Column(Name = "Ura")]
    public string? Time { get; set; }

    [Column(Name = "Znesek")]
    public decimal? Znesek { get; set; }

    [Column(Name = "Komentar")]
    public string? Komentar { get; set; }
}
