using System;
using System.Resources;

using Microsoft.SPOT;

namespace Melody_Glider {
    /// <summary>
    ///    A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {

        private static System.Resources.ResourceManager manager;
        
        /// <summary>
        ///    Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((manager == null)) {
                    manager = new System.Resources.ResourceManager("Melody_Glider.Resources", typeof(Resources).Assembly);
                }
                return manager;
            }
        }
        
        /// <summary>
        ///    Returns the cached resource of type Bitmap.
        /// </summary>
        internal static Microsoft.SPOT.Bitmap GetBitmap(Resources.BitmapResources id) {
            return ((Microsoft.SPOT.Bitmap)(Microsoft.SPOT.ResourceUtility.GetObject(ResourceManager, id)));
        }

        /// <summary>
        ///    Returns the cached resource of type string.
        /// </summary>
        internal static string GetString(Resources.StringResources id) {
            return ((string)(Microsoft.SPOT.ResourceUtility.GetObject(ResourceManager, id)));
        }

        [global::System.Serializable]
        internal enum BitmapResources : short {
            sixteenthNote = -31408,
            fullRestTh = -30870,
            halfRestTh = -30392,
            note = -30237,
            quarterRest_1 = -28935,
            sixteenthNoteTh = -26834,
            quarterNoteTh_1 = -26383,
            eighthNoteTh_1 = -23677,
            fullRest = -23334,
            sixteenthNote_1 = -21595,
            quarterNoteTh = -20221,
            dotted = -19663,
            halfRest_1 = -19111,
            sharpTh_1 = -17849,
            flat = -16108,
            eighthNote_1 = -15891,
            fullNote = -15316,
            eighthRestTh = -13522,
            quarterRestTh = -13318,
            fullNote_1 = -12412,
            halfNoteTh = -11719,
            sixteenthRestTh_1 = -11651,
            sixteenthNoteTh_1 = -10692,
            halfNote_1 = -10337,
            flatTh = -9215,
            halfNoteTh_1 = -7348,
            eighthRest_1 = -7186,
            eighthNoteTh = -6999,
            quarterNote_1 = -4960,
            sixteenthRest = -4512,
            ligature_1 = -4141,
            sharp_1 = -1727,
            sharpTh = -1021,
            eighthRestTh_1 = -1007,
            cursor = 1313,
            fullNoteTh_1 = 2597,
            fullRestTh_1 = 2722,
            quarterNote = 2733,
            dotTh_1 = 2789,
            fullNoteTh = 6071,
            sixteenthRestTh = 7116,
            flatTh_1 = 9248,
            dotted_1 = 10174,
            sixteenthRest_1 = 12241,
            staccato_1 = 13308,
            staccato = 13650,
            note_1 = 14166,
            eighthRest = 14431,
            logo = 17715,
            quarterRestTh_1 = 18072,
            eighthNote = 18338,
            dotTh = 22981,
            halfNote = 24344,
            ligature = 26449,
            fullRest_1 = 27862,
            halfRestTh_1 = 28939,
            sharp = 28942,
            halfRest = 29380,
            quarterRest = 31267,
            flat_1 = 32391,
        }

        [global::System.Serializable]
        internal enum StringResources : short {
            Editor = -27702,
            Splash = -27248,
            CancelQuestionBox = -19033,
            MainMenu = -8547,
            NoteInput = -2906,
            NameInput = -2872,
            String1 = 1228,
            DeleteQuestionBox = 5119,
            NumericalInput = 21127,
            LoadMenu = 22191,
        }
    }

}
