/*
 * Contract for producing a Partner entity from a response-side BusinessPartner, using the given
 * data context.
 */
using LinqToDB;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using BusinessPartnerResponse = DorleFen.BirokratSyncAgent.ResponseDTOs.BusinessPartner;

namespace DorleFen.BirokratSyncAgent.Creators;

public interface IBusinessPartnerCreator
{
    BusinessPartner GetBusinessPartner(IDataContext codeTablesDb, BusinessPartnerResponse invoiceDataBusinessPartner);
}
