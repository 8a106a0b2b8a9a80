/*
 * Names the ICallableHandler that receives NetResponse results; it adds no members.
 */
using Executors;

public interface NetCallableHandler : ICallableHandler<NetResponse>
{
}
