/*
 * Binds the shared BasePaymentType shape to the NaciniPlacilaPoslovanje table.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "NaciniPlacilaPoslovanje")]
public class PaymentTypeForBusiness : BasePaymentType
{

}
