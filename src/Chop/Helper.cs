namespace Chop
{
    public static class Helper
    {
        /// <summary>
        /// "1", 1 and true give true; anything else gives false.
        /// </summary>
        public static bool ConvertToBool(object pValue)
        {
            string value = pValue.ToString();
            return value == "1" || value == bool.TrueString;
        }
    }
}
