namespace SPA.Tools
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// The share that part is of total, as a fraction from 0 to 1.
        /// </summary>
        public static decimal Percent(int part, int total)
        {
            return (decimal)part / total;
        }

        /// <summary>
        /// False for a score with no value, such as 0/0 (NaN) or n/0 (infinity).
        /// </summary>
        public static bool IsANumber(this float value)
        {
            return !float.IsNaN(value) && !float.IsInfinity(value);
        }
    }
}
