/*
 * Contract for a check that returns whether one value is acceptable.
 */
namespace DataBinding.Validators
{
    public interface IValidator<T>
    {
        bool IsValid(T value);
    }
}
