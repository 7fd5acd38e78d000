/*
 * Maps an IMSI string to a fixed set of mobile data settings (network name, APN, user name,
 * password) by its first five characters. It returns null when the string is too short or the
 * prefix is not listed. Each call builds a new, changeable MobileNetwork, so a caller can change
 * the result without affecting later lookups.
 */
namespace MobileCommon.Network
{
    public class MobileNetworkHelper
    {
        public static MobileNetwork FindNetworkByIMSI(string imsi)
        {
            // A null imsi throws NullReferenceException here. Strings of fewer than five
            // characters return null instead, because Substring(0, 5) would throw on them.
            if (imsi.Length < 5)
            {
                return null;
            }

            // Only the prefix decides the result: "234150000000000" and "23415" both reduce to
            // "23415" and get the same entry.
            string imsiCode = imsi.Substring(0, 5);

            switch (imsiCode)
            {
                case "23415":
                case "23491":
                    return new MobileNetwork("Vodafone (UK)", "internet", "web", "web");
                case "23433":
                case "23434":
                    return new MobileNetwork("EE", "everywhere", "eesecure", "secure");
                case "23402":
                case "23410":
                case "23411":
                    return new MobileNetwork("O2 (UK)", "mobile.o2.co.uk", "mobileweb", "password");
                case "23431":
                case "23432":
                    // This password is one space character, not an empty string.
                    return new MobileNetwork("Virgin Mobile (UK)", "goto.virginmobile.com", "user", " ");
                case "23420":
                case "23494":
                    return new MobileNetwork("Hutchinson 3G (Three) (UK)", "three.co.uk", "guest", "guest");
                case "23430":
                    return new MobileNetwork("BTMobile", "btmobile.bt.com", "bt", "bt");
                case "20408":
                case "20410":
                case "20412":
                case "20469":
                    return new MobileNetwork("KPN (Netherlands)", "internet", "KPN", "gprs");
                default:
                    return null;
            }
        }
    }

    public class MobileNetwork
    {
        public string Name
        {
            get;
            set;
        }

        public string APN
        {
            get;
            set;
        }

        public string Username
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        public MobileNetwork(string name, string apn, string username, string password)
        {
            Name = name;
            APN = apn;
            Username = username;
            Password = password;
        }
    }        
    
}
