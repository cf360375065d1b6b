/*
 * Shows a status message on the splash window's text label, painting over the old text first.
 */
using GHIElectronics.NETMF.Glide.UI;

namespace Melody_Glider.GUIContent
{
    internal class SplashWindow : WindowFrame
    {
        public void DispMsg(string entry)
        {
            TextBlock tx = (TextBlock)ThisWindow.GetChildByName("statusLabel");
            ThisWindow.FillRect(tx.Rect);
            tx.Text = entry;
            tx.Invalidate();
        }
    }
}
