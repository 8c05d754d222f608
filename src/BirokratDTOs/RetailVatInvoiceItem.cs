/*
 * Binds BaseInvoiceItem to RacuniMPDDVSpecifikacija, with no extra columns.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "RacuniMPDDVSpecifikacija")]
public class RetailVatInvoiceItem : BaseInvoiceItem
{
}
