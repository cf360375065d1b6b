/*
 * Base for the program's windows: Initialize loads a Glide window from layout text, sets the logo
 * backdrop, then calls SophisticatedInit before InitButtons. SetToMain runs PrepareToMain before
 * making the window main.
 */
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.Display;

namespace Melody_Glider.GUIContent
{
    class WindowFrame
    {
        
        protected Window ThisWindow;     
        
        public void Initialize(string layout)
        {
            ThisWindow = GlideLoader.LoadWindow(layout);        
            ThisWindow.BackImage = Resources.GetBitmap(Resources.BitmapResources.logo);
            SophisticatedInit();
            InitButtons();
        }

        public void SetToMain()
        {
            PrepareToMain();       
            Glide.MainWindow = ThisWindow;
        }

        
        protected virtual void SophisticatedInit()
        {
            
        }

        protected virtual void InitButtons()
        {
            
        }

        protected virtual void PrepareToMain()
        {
            
        }
    }
}
