/*
 * Status of an active skill; Ready is its only value.
 */
namespace MeltaNix
{
    public enum ActionStatus
    {
        Ready
    }
}
