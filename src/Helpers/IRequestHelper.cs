/*
 * Contract for an async request that returns a typed, possibly null response. isRetry defaults to
 * false.
 */
using System.Threading.Tasks;
using DorleFen.BirokratSyncAgent.Creators;

namespace DorleFen.BirokratSyncAgent.Helpers;

public interface IRequestHelper
{
    Task<TResponse?> MakeRequest<TResponse>(RequestParameters requestParameters, bool isRetry = false);
}
