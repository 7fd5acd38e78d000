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
                    try
                    {
                        string[] wasteSegmentMatrix = wasteSegment.Split(new[] { '$' });

                        if (wasteSegmentMatrix.Length == 2)
                        {
                            wasteSplitDict.Add(wasteSegmentMatrix[0], int.Parse(wasteSegmentMatrix[1]));
                        }
                    }
                    catch (Exception) { }
                }
            }

            return wasteSplitDict;
        }
    }
}
