/*
 * Binds BaseInvoiceItem to RacuniMPSpecifikacija and adds a time-of-day string column.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "RacuniMPSpecifikacija")]
public class RetailInvoiceItem : BaseInvoiceItem
{
    [Column(Name = "Ura")]
    public string? Ura { get; set; }
}
