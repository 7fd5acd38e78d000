/*
 * Holds GPS satellite data in two shapes: SatelliteArray, a fixed block of twelve integers read by
 * index, and WM6Satellite, a plain holder for one satellite's id, elevation, azimuth and signal
 * strength.
 */
#region Using Directives

using System;

#endregion

namespace PelmeDor.Mobile.Common.Gps.Microsoft
{
    //=======================================================================
    internal struct SatelliteArray
    {
        #region Internal Properties (1)
        /// <summary>
        /// The count is fixed at twelve, matching the twelve fields below, whatever values they
        /// hold.
        /// </summary>
        public int Count
        {
            get
            {
                return 12;
            }
        }
        #endregion Internal Properties

        #region Internal Indexers (1)
        /// <summary>
        /// Maps index 0 to arr_1 through 11 to arr_12, e.g. this[3] returns arr_4; any other index,
        /// negative ones included, throws ArgumentOutOfRangeException.
        /// </summary>
        public int this[int value]
        {
            get
            {
                if (value == 0)
                {
                    return arr_1;
                }
                if (value == 1)
                {
                    return arr_2;
                }
                if (value == 2)
                {
                    return arr_3;
                }
                if (value == 3)
                {
                    return arr_4;
                }
                if (value == 4)
                {
                    return arr_5;
                }
                if (value == 5)
                {
                    return arr_6;
                }
                if (value == 6)
                {
                    return arr_7;
                }
                if (value == 7)
                {
                    return arr_8;
                }
                if (value == 8)
                {
                    return arr_9;
                }
                if (value == 9)
                {
                    return arr_10;
                }
                if (value == 10)
                {
                    return arr_11;
                }
                if (value == 11)
                {
                    return arr_12;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("value must be 0 - 11");
                }
            }
        }
        #endregion Internal Indexers

        /// <summary>
        /// Twelve separate fields, rather than an array, keep the values inside the struct itself,
        /// so it is twelve ints long with no reference to a separate array; no code in this struct
        /// assigns them.
        /// </summary>
        private int arr_1;
        private int arr_2;
        private int arr_3;
        private int arr_4;
        private int arr_5;
        private int arr_6;
        private int arr_7;
        private int arr_8;
        private int arr_9;
        private int arr_10;
        private int arr_11;
        private int arr_12;
    }

    public class WM6Satellite
    {
        /// <summary>
        /// Leaves all four values at zero.
        /// </summary>
        public WM6Satellite()
        {
        }

        /// <summary>
        /// Copies the four values as given, with no range checks.
        /// </summary>
        public WM6Satellite(int id, int elevation, int azimuth, int signalStrength)
        {
            this.id = id;
            this.elevation = elevation;
            this.azimuth = azimuth;
            this.signalStrength = signalStrength;
        }

        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private int elevation;
        public int Elevation
        {
            get { return elevation; }
            set { elevation = value; }
        }

        private int azimuth;
        public int Azimuth
        {
            get { return azimuth; }
            set { azimuth = value; }
        }

        private int signalStrength;
        public int SignalStrength
        {
            get { return signalStrength; }
            set { signalStrength = value; }
        }
    }
}
