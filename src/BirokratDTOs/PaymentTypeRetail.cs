/*
 * Binds the same BasePaymentType shape to the NaciniPlacila table instead.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "NaciniPlacila")]
public class PaymentTypeRetail : BasePaymentType
{
    
}
