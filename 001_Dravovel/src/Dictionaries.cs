using System.Collections.Generic;
using Dravovel.Models;

namespace Dravovel
{
    public class Dictionaries
    {
        /// <summary>
        /// All these fields are static and null until assigned, so a lookup before that throws.
        /// FranciaagyProp1String is keyed by int, not by its enum, so enum values must be cast.
        /// </summary>
        public static Dictionary<HeveroProp1, string> HeveroProp1String;
        public static Dictionary<HeveroProp2, string> HeveroProp2String;
        public static Dictionary<int, string> FranciaagyProp1String;
        public static Dictionary<FranciaagyProp2, string> FranciaagyProp2String;
        public static Dictionary<int, string> KanapeProp1String;
        public static Dictionary<int, string> SarokuloProp1String;
        public static Dictionary<int, string> MatracProp1String;
    }
}
