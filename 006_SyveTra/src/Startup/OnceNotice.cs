/*
 * Shows a message box once per process run; a static flag makes later calls do nothing.
 */
namespace SyveTra.Startup
{
    internal class OnceNotice
    {
        static bool shown = false;
        internal static void ShowOnce()
        {
            if (!shown)
            {
                // Set before the modal box opens, so calls made while it is still displayed also
                // skip it.
                shown = true;
                System.Windows.Forms.MessageBox.Show(global::sTpk4WecjvpVrI4awG.SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(24978));
            }
        }

        public OnceNotice()
        {
        }
    }
}
