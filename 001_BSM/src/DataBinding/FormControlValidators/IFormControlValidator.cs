using System;

namespace DataBinding.FormControlValidators
{
	/// <summary>
	/// Disposable, so validators can release the controls or handlers they hold.
	/// </summary>
	public interface IFormControlValidator : IDisposable
	{
		bool Validate();
		string GetLastErrorMessage();
	}
}
