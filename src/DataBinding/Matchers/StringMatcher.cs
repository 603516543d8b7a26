namespace DataBinding.Matchers
{
    /// <summary>
    /// Matches when the stored string starts with the search text, e.g. "Hudson" matches "Hud".
    /// </summary>
    public class StringMatcher : IMatcher<string>
    {
        #region IMatcher Members

        public bool IsMatch(string value, string searchValue)
        {
            //Return false if we have a null pointer
            if (value == null || searchValue == null)
                return false;
            else
                return value.StartsWith(searchValue);
        }
        #endregion
    }
}
