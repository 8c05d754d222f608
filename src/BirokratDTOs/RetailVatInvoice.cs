/*
 * Binds BaseInvoice to RacuniMPDDV, adding the POS document number plus a partner code and name
 * with widths 10 and 60.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "RacuniMPDDV")]
public class RetailVatInvoice : BaseInvoice
{
    [Column(Name = "StevilkaPOS", Length = 10)]
    public string OriginalDocumentNumber { get; set; }

    [Column(Name = "SifraPartnerja", Length = 10)]
    public string PartnerCode { get; set; }

    [Column(Name = "ImePartnerja", Length = 60)]
    public string PartnerName { get; set; }
}
