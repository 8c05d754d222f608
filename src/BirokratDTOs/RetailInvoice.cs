/*
 * Binds BaseInvoice to RacuniMP and adds the originating POS document number as text.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "RacuniMP")]
public class RetailInvoice : BaseInvoice
{
    [Column(Name = "StevilkaPOS", Length = 10)]
    public string? OriginalDocumentNumber { get; set; }
}
