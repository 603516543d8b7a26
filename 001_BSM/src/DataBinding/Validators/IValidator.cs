namespace DataBinding.Validators
{
	public interface IValidator<T>
	{
		/// <summary>
		/// Returns a bool rather than throwing for invalid values.
		/// </summary>
		bool IsValid(T value);
	}
}
