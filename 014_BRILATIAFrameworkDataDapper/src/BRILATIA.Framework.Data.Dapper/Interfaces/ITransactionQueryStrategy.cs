/*
 * Adds no members, so it differs from IQueryStrategy only as a type.
 */
namespace BRILATIA.Framework.Data.Dapper.Interfaces;

public interface ITransactionQueryStrategy : IQueryStrategy
{
}
