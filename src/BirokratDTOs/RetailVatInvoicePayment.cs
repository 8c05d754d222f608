/*
 * Binds BaseInvoicePayment to RacuniMPDDVSpecifikacijaPlacila, with no extra columns.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "RacuniMPDDVSpecifikacijaPlacila")]
public class RetailVatInvoicePayment : BaseInvoicePayment
{
    
}
