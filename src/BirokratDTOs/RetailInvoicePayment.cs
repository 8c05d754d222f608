/*
 * Binds BaseInvoicePayment to the RacuniMPSpecifikacijaPlacila table, with no extra columns.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "RacuniMPSpecifikacijaPlacila")]
public class RetailInvoicePayment : BaseInvoicePayment
{
    
}
