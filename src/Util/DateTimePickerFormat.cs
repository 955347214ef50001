using System.Windows.Forms;

namespace WelraTor.RiskShield.Pocket.Util{
    // This enumeration allows us to set the format used by the date time picker.
    public enum DateTimePickerFormat : int{
        /// <summary>
        /// The values are explicit, so reordering members leaves them unchanged.
        /// </summary>
        Long = 0,
        Short = 1,
        Australian = 2
    }
}
