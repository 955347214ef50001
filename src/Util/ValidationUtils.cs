/*
 * Holds the maximum text lengths, 500 for short and 1000 for large; the private constructor
 * prevents outside instantiation.
 */
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

namespace WelraTor.RiskShield.Pocket.Util{
    public class ValidationUtils{
        public const int MAX_SHORT_LENGTH = 500;
        public const int MAX_LARGE_LENGTH = 1000;

        // Private Constructor
        private ValidationUtils(){}
    }
}
