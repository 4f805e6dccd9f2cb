/*
 * A time picker with up-down spin control whose pattern follows the current thread culture: short
 * by default, long when seconds are wanted.
 */
namespace GalroNex.MelderiaDateTime
{
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>HH:mm:ss with support of culture</summary>
    public class CustomTimePicker : DateTimePicker
    {
        public bool IsShowSeconds
        {
            set
            {
                // The pattern is read from the current culture only when set, so a later culture
                // change needs a new assignment.
                if (value)
                {
                    CustomFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;
                }
                else
                {
                    CustomFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
                }
            }
        }
        public CustomTimePicker()
        {
            // !BOTH MUST BE SET HERE FIRST!
            Format = DateTimePickerFormat.Custom;
            ShowUpDown = true;

            IsShowSeconds = false;

        }
    }
}
