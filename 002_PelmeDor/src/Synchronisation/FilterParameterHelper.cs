/*
 * Helpers over a list of filter key/value pairs.
 */
using System.Collections.Generic;


namespace PelmeDor.Synchronisation {
    public class FilterParameterHelper
    {
        /// <summary>
        /// Example: a=1 and b=2 give "a=1;b=2", and an empty list gives "".
        /// </summary>
        public static string GetFilterParametersAsString(List<FilterParameter> filterParameters)
        {
            string filterParamStr = "";
            for (int i = 0; i < filterParameters.Count; i++)
            {
                filterParamStr += filterParameters[i].Key + "=" + filterParameters[i].Value;
                if (i < filterParameters.Count - 1)
                {
                    filterParamStr += ";";
                }
            }

            return filterParamStr;
        }

        /// <summary>
        /// The first exact, case-sensitive key match wins, and null is returned when no key
        /// matches.
        /// </summary>
        public static string GetValue(List<FilterParameter> filterParameters, string key)
        {
            foreach(FilterParameter fp in filterParameters)
            {
                if(fp.Key == key)
                    return fp.Value;

            }

            return null;

        }
    }
}
