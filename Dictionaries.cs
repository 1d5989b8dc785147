using System;
using System.Collections.Generic;
using System.Linq;
using Dravovel.Models;

namespace Dravovel
{
    public class Dictionaries
    {
        /// <summary>
        /// The Hevero and Franciaagy fields hold their enums' member names. Kanape, Sarokulo and
        /// Matrac have no value names, so their fields stay null and a lookup in them throws.
        /// FranciaagyProp1String is keyed by int, not by its enum, so enum values must be cast.
        /// </summary>
        public static Dictionary<HeveroProp1, string> HeveroProp1String;
        public static Dictionary<HeveroProp2, string> HeveroProp2String;
        public static Dictionary<int, string> FranciaagyProp1String;
        public static Dictionary<FranciaagyProp2, string> FranciaagyProp2String;
        public static Dictionary<int, string> KanapeProp1String;
        public static Dictionary<int, string> SarokuloProp1String;
        public static Dictionary<int, string> MatracProp1String;

        static Dictionaries()
        {
            HeveroProp1String = Enum.GetValues<HeveroProp1>().ToDictionary(v => v, v => v.ToString());
            HeveroProp2String = Enum.GetValues<HeveroProp2>().ToDictionary(v => v, v => v.ToString());
            FranciaagyProp1String = Enum.GetValues<FranciaagyProp1>().ToDictionary(v => (int)v, v => v.ToString());
            FranciaagyProp2String = Enum.GetValues<FranciaagyProp2>().ToDictionary(v => v, v => v.ToString());
        }
    }
}
