using System;

namespace WelraTor.RiskShield.Pocket.Util{
    /// <summary>
    /// The date control of the forms, taking the program's own formats.
    /// </summary>
    public class DateTimePicker : System.Windows.Forms.DateTimePicker{
        private DateTimePickerFormat format = DateTimePickerFormat.Long;

        /// <summary>
        /// The latest date a form accepts: the end of the current day.
        /// </summary>
        public static new DateTime MaxDateTime{
            get{return DateTime.Today.AddDays(1).AddTicks(-1);}
        }

        /// <summary>
        /// Australian shows dd/MMM/yyyy, the date form of the whole program.
        /// </summary>
        public new DateTimePickerFormat Format{
            get{return format;}
            set{
                format = value;
                if (value == DateTimePickerFormat.Australian){
                    base.CustomFormat = "dd/MMM/yyyy";
                    base.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                }else if (value == DateTimePickerFormat.Short){
                    base.Format = System.Windows.Forms.DateTimePickerFormat.Short;
                }else{
                    base.Format = System.Windows.Forms.DateTimePickerFormat.Long;
                }
            }
        }

        /// <summary>
        /// Australian text has English month names, which DateTime.Parse reads back under any
        /// culture with the Gregorian calendar.
        /// </summary>
        public override string Text{
            get{
                if (format == DateTimePickerFormat.Australian){
                    return Value.ToString("dd/MMM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
                return base.Text;
            }
            set{base.Text = value;}
        }
    }
}
