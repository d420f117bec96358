/*
 * Names the three query strategies: Base, Direct and Transaction.
 */
namespace BRILATIA.Framework.Data.Dapper;
public enum QueryStrategyEnum
{
    Base,
    Direct,
    Transaction
}
