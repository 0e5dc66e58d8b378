/*
 * Generic contract that checks a value and returns a CheckResult.
 */
namespace DorveRix.ZaldaTor.Model
{
    public interface Checker<T>
    {
        CheckResult Check(T value);
    }
}
