/*
 * Shows and hides the soft input panel as a set of controls gain and lose focus, and resizes one
 * control so it fits above the panel while it is up. The constructor reuses one static InputPanel
 * shared by every instance, then attaches focus handlers to each given control and an
 * EnabledChanged handler to the panel. Gaining focus enables the panel. Losing focus disables it
 * only when no registered control is still focused. The enable change then sets the height.
 * UnWireEvents detaches the handlers and disables the panel; WireEvents attaches them again.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

namespace WelraTor.RiskShield.Pocket.Util{
    public class InputPanelManager{	
        private static InputPanel inputPanel;
        private Control[] ipControls;
        private Control controlToHeightControl;
        /// <summary>
        /// Height restored when the panel is disabled; the constructor fixes it at 272.
        /// </summary>
        private int originalHeight;
        private bool eventsWired;
        #region Propreties 
        public bool EventsWired{
            get{return eventsWired;}
            set{eventsWired = value;}
        }
        public static InputPanel InputPanel{
            get{return inputPanel;}
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// Delegates built once in the constructor so that WireEvents and UnWireEvents add and
        /// remove the same instances.
        /// </summary>
        EventHandler gotFocushandler = null;
        EventHandler lostFocushandler = null;
        EventHandler ipEnabledChanged = null;
        #endregion
        public InputPanelManager(Control controlToHeightControl, params Control[] ipControls)
        {	
            gotFocushandler = new EventHandler(IPControlGotFocus);
            lostFocushandler = new EventHandler(IPControlLostFocus);
            ipEnabledChanged = new EventHandler(IPEnabledChanged);

            this.ipControls = ipControls;
            this.controlToHeightControl = controlToHeightControl;

            // Top + Height = Screen Height
            originalHeight = 272;

            // Only the first manager creates the panel, and later ones share it, so one panel
            // change runs the EnabledChanged handler of every wired manager.
            if (inputPanel == null){
                inputPanel = new InputPanel();
            }

            WireEvents();
        }
        public void WireEvents(){
            foreach(Control c in ipControls){
                c.GotFocus += gotFocushandler;
                c.LostFocus += lostFocushandler;
            }

            inputPanel.EnabledChanged += ipEnabledChanged;

            eventsWired = true;
        }
        public void UnWireEvents(){
            foreach(Control c in ipControls){
                c.GotFocus -= gotFocushandler;
                c.LostFocus -= lostFocushandler;
            }

            inputPanel.EnabledChanged -= ipEnabledChanged;
            inputPanel.Enabled = false;

            eventsWired = false;
        }
        private void IPControlGotFocus(object sender, System.EventArgs e){
            if (!inputPanel.Enabled){
                inputPanel.Enabled = true;
            }
        }

        /// <summary>
        /// Moving focus from one registered control to another keeps the panel up: if any of them
        /// reports Focused, the method returns before disabling.
        /// </summary>
        private void IPControlLostFocus(object sender, System.EventArgs e){
            foreach(Control c in ipControls){
                if (c.Focused){
                    return;
                }
            }
            inputPanel.Enabled = false;
        }

        private void IPEnabledChanged(object sender, System.EventArgs e){
            if (inputPanel.Enabled){
                // VisibleDesktop is the screen area the panel does not cover, so the control
                // shrinks to end above the panel.
                controlToHeightControl.Height = inputPanel.VisibleDesktop.Height;
            }else{
                controlToHeightControl.Height = originalHeight;		
            }
        }
    }
}
