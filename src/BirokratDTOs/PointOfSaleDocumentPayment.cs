/*
 * Maps receipt payment rows. Each row names its receipt by DocumentNumber and MPO and gives an
 * Amount for one payment type code.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("POSRacuniSpecifikacijaPlacila")]
public class PointOfSaleDocumentPayment : BaseDto
{
    [Column(Name = "MPO")]
    public string? MPO { get; set; }

    [Column(Name = "NacinPlacila")]
    public int? PaymentTypeCode { get; set; }

    [Column(Name = "StevilkaRacuna")]
    public long? DocumentNumber { get; set; }

    [Column(Name = "Znesek")]
    public decimal? Amount { get; set; }
}
