/*
 * Builds a "Menu" item holding About and Help entries whose clicks go to handlers on the stored
 * MainScreen. The MainScreen and AboutForm values live in static fields, so setting them through
 * any instance affects every instance. MainScreen must be set before AddMenuMenu is called.
 */
using System;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

namespace WelraTor.RiskShield.Pocket.Util{
    public class MenuUtils{
        #region Private Props
        private MenuItem menuMenu = new MenuItem();
        private MenuItem menuItemAbout = new MenuItem();
        private MenuItem menuItemHelp = new MenuItem();
        #endregion
        #region Public Props
        private static About aboutForm = null;
        public About AboutForm{
            get{return aboutForm;}
            set{aboutForm = value;}
        }
        private static MainScreen mainScreen = null;
        public MainScreen MainScreen{
            get{return mainScreen;}
            set{mainScreen = value;}
        }
        #endregion

        #region Public Functions
        public MenuItem AddMenuMenu(){
            // Help
            menuItemHelp.Text = "Help";
            // The handler is bound from mainScreen at this point, so a null MainScreen makes this
            // line throw.
            menuItemHelp.Click +=new System.EventHandler(mainScreen.menuItemMenuMainScreenHelp_Click);

            // About
            menuItemAbout.Text = "About";
            menuItemAbout.Click +=new System.EventHandler(mainScreen.menuItemMenuMainScreenAbout_Click);

            // 'Menu'
            menuMenu.MenuItems.Add(menuItemAbout);
            // About is added first, so it appears above Help.
            menuMenu.MenuItems.Add(menuItemHelp);
            menuMenu.Text = "Menu";

            return menuMenu;
        }
        #endregion


    }
}
