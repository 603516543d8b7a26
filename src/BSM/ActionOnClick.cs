namespace BSM
{
	//determine what happens to a job's GUI element when it's clicked
	public enum ActionOnClick
	{
		/// <summary>
		/// None is the first member, so it is the default value.
		/// </summary>
		None,
		Launch,
		Configure
	}
}
