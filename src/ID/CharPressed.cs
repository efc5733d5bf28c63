/*
 * Holds integer key codes as named constants, so key handling code can compare against names
 * instead of raw numbers. The struct has no state and acts only as a container. Navigation and
 * delete codes follow Windows virtual-key numbering, while the letters use lowercase ASCII
 * character codes, so a comparison only works against the same kind of code.
 */
namespace SBO.ID
{
    public struct CharPressed
    {
        /// <summary>
        /// Enter, tab and backspace use their ASCII control-character codes 13, 9 and 8.
        /// </summary>
        public const int ENTER = 13;
        public const int TAB = 9;
        public const int BACKSPACE = 8;
        public const int SPACE = 32;
        /// <summary>
        /// Page up through delete follow virtual-key numbering; the arrows occupy 37 to 40 but are
        /// declared out of that order.
        /// </summary>
        public const int PAGEUP = 33;
        public const int PAGEDOWN = 34;
        public const int END = 35;
        public const int HOME = 36;
        public const int DELETE = 46;
        public const int UPARROW = 38;
        public const int LEFTARROW = 37;
        public const int DOWNARROW = 40;
        public const int RIGHTARROW = 39;
        /// <summary>
        /// Digits 48 to 57 are the same in ASCII and virtual-key numbering.
        /// </summary>
        public const int KEY_0 = 48;
        public const int KEY_1 = 49;
        public const int KEY_2 = 50;
        public const int KEY_3 = 51;
        public const int KEY_4 = 52;
        public const int KEY_5 = 53;
        public const int KEY_6 = 54;
        public const int KEY_7 = 55;
        public const int KEY_8 = 56;
        public const int KEY_9 = 57;
        /// <summary>
        /// Letters run from 97 to 122 as lowercase ASCII, so KEY_A is 97, not the uppercase 65.
        /// </summary>
        public const int KEY_A = 97;
        public const int KEY_B = 98;
        public const int KEY_C = 99;
        public const int KEY_D = 100;
        public const int KEY_E = 101;
        public const int KEY_F = 102;
        public const int KEY_G = 103;
        public const int KEY_H = 104;
        public const int KEY_I = 105;
        public const int KEY_J = 106;
        public const int KEY_K = 107;
        public const int KEY_L = 108;
        public const int KEY_M = 109;
        public const int KEY_N = 110;
        public const int KEY_O = 111;
        public const int KEY_P = 112;
        public const int KEY_Q = 113;
        public const int KEY_R = 114;
        public const int KEY_S = 115;
        public const int KEY_T = 116;
        public const int KEY_U = 117;
        public const int KEY_V = 118;
        public const int KEY_W = 119;
        public const int KEY_X = 120;
        public const int KEY_Y = 121;
        public const int KEY_Z = 122;
    }
}
