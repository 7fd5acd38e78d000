/*
 * Parses a waste allocation string of semicolon-separated "code$amount" segments into a dictionary
 * from code to integer amount; for example "A$3;B$5" yields A→3 and B→5, and null or empty input
 * yields an empty dictionary.
 */
using System;
using System.Collections.Generic;

namespace PelmeDor.Mobile.WasteAnalyser
{
    public class WasteAllocationHelper
    {
        public static Dictionary<string, int> ParseWasteAllocationString(string wasteAllocation)
        {
            Dictionary<string, int> wasteSplitDict = new Dictionary<string, int>();

            if (!string.IsNullOrEmpty(wasteAllocation))
            {
                string[] wasteSegments = wasteAllocation.Split(new[] { ';' });

                foreach (var wasteSegment in wasteSegments)
                {
                    // A segment without exactly one '$' is skipped, and a non-numeric amount or
                    // repeated code throws and is dropped here, so "A$3;A$4" keeps only A→3.
                    try
                    {
                        string[] codeAndAmount = wasteSegment.Split(new[] { '$' });

                        if (codeAndAmount.Length == 2)
                        {
                            wasteSplitDict.Add(codeAndAmount[0], int.Parse(codeAndAmount[1]));
                        }
                    }
                    catch (Exception) { }
                }
            }

            return wasteSplitDict;
        }
    }
}
