using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Zenvania.Controls.Design
{
    // Here's our custom designer class for TabControl.  We'll override the Initialize
    // method to save the target component, and we'll override the Verbs property to
    // provide our custom Add/Remove verbs.  The verbs are created lazily, stored in a
    // Verbs member and returned by the property.  We'll also override WndProc to track
    // and respond to messages sent to the control.
    public class TabControlDesigner : ControlDesigner
    {
        // Constants for controlling mouse clicks.		
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        private DesignerVerbCollection verbs;

        // keep track of the target component
        private TabControl _tc;

        public TabControlDesigner()
        {
        }

        // Saves the target component.
        public override void Initialize(IComponent component)
        {
            _tc = component as TabControl;
            // For a non-TabControl, an error is shown and base initialization and the service
            // hookup are skipped, leaving _tc null.
            if (_tc == null)
            {
                DisplayError(new ArgumentException("Tried to use the TabControlDesigner with a class that does not inherit from TabControl.", "component"));
                return;
            }
            base.Initialize(component);

            IComponentChangeService componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

            if (componentChangeService != null)
            {
                componentChangeService.ComponentRemoved += new ComponentEventHandler(ComponentRemoved);
            }
        }

        // We'll lazilly initialize our DesignerVerbCollection in the Verbs
        // property.
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The verbs are built once, and every later call returns that same collection.
                if (verbs == null)
                {
                    verbs = new DesignerVerbCollection();
                    verbs.Add(new DesignerVerb("Add Tab", new EventHandler(AddTab)));
                    verbs.Add(new DesignerVerb("Remove Tab", new EventHandler(RemoveTab)));
                }
                return verbs;
            }
        }

        // Insert code to monitor messages.
        protected override void WndProc(ref Message m)
        {
            try
            {
                int loWord = 0;
                int hiWord = 0;
                // Created is checked before Handle so that reading Handle cannot force a window to
                // be created. Only messages aimed at the tab control's own window are inspected,
                // not those sent to its pages.
                if (_tc.Created && m.HWnd == _tc.Handle)
                {
                    switch (m.Msg)
                    {
                        case WM_LBUTTONDOWN:
                            // The left shift then arithmetic right shift sign-extends the low
                            // word, so x can be negative. For example, LParam 0x00140032 gives x =
                            // 50 and y = 20.
                            loWord = m.LParam.ToInt32() << 16 >> 16;
                            hiWord = m.LParam.ToInt32() >> 16;
                            int clickedIndex = _tc.GetClickedItemIndex(new Point(loWord, hiWord));
                            // -1 means the click missed every tab header, so the selection stays
                            // as it was.
                            if (clickedIndex != -1)
                            {
                                _tc.SelectedIndex = clickedIndex;
                            }
                            break;

                        case WM_LBUTTONDBLCLK:
                            return;
                    }
                }
            }
            finally
            {
                // This runs even after the double-click return, so every message, double-clicks
                // included, still reaches the base designer. The return only skips the
                // tab-selection code.
                base.WndProc(ref m);
            }
        }

        #region standard designer stuff

        public override void DoDefaultAction()
        {
            // Do nothing on double click
        }

        protected override void Dispose(bool disposing)
        {
            IComponentChangeService componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (disposing && componentChangeService != null)
            {
                componentChangeService.ComponentRemoved -= new ComponentEventHandler(ComponentRemoved);
            }
            base.Dispose(disposing);
        }

        // Handler for components removed from the form; no action is taken.
        private void ComponentRemoved(object sender, ComponentEventArgs cea)
        {
        }

        // Add a tab.  We need to access the designer host's IDesignerHost
        // service to create a new component of the appropriate type.  We
        // name the new page and set its text, then add this control to
        // TabControl's Controls collection.
        private void AddTab(object sender, System.EventArgs ea)
        {
            // Get the designer service.
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));

            // Create the tab control.
            if (host != null)
            {
                // record the selected index of the tab control prior to change
                int origSelectedIndex = _tc.SelectedIndex;

                // create the tab and set as visible and text
                string tabName = this.GetNewTabName();
                // The same name serves as the component's site name and as its caption.
                TabControl.TabPage page = host.CreateComponent(typeof(TabControl.TabPage), tabName) as TabControl.TabPage;
                page.Text = tabName;

                // Controls and SelectedIndex are reported as changing before the page is added
                // and as changed after it, SelectedIndex with its old and new values, because
                // adding a page can alter the selection.
                this.RaiseComponentChanging(
                    TypeDescriptor.GetProperties(_tc)[ "Controls" ]);
                this.RaiseComponentChanging(
                    TypeDescriptor.GetProperties(
                    _tc)[ "SelectedIndex" ]);

                _tc.TabPages.Add(page);

                this.RaiseComponentChanged(
                    TypeDescriptor.GetProperties(_tc)[ "Controls" ], null, null);
                this.RaiseComponentChanged(
                    TypeDescriptor.GetProperties(_tc)[ "SelectedIndex" ],
                    origSelectedIndex,
                    _tc.SelectedIndex);
            }
        }

        // Remove the selected tab.  The designer host destroys the page,
        // which takes it out of TabControl's Controls collection.
        private void RemoveTab(object sender, System.EventArgs ea)
        {
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));

            // With no page in place there is nothing to remove.
            if (host != null && _tc.SelectedIndex != -1)
            {
                int origSelectedIndex = _tc.SelectedIndex;

                this.RaiseComponentChanging(
                    TypeDescriptor.GetProperties(
                    _tc)[ "SelectedIndex" ]);

                host.DestroyComponent(_tc.TabPages[origSelectedIndex]);

                this.RaiseComponentChanged(
                    TypeDescriptor.GetProperties(_tc)[ "SelectedIndex" ],
                    origSelectedIndex,
                    _tc.SelectedIndex);
            }
        }

        // Get a new tab name.  We'll iterate from tabPage1 - ...n until
        // we find a tab name that is not used in the Controls collection
        // in TabControl.
        private string GetNewTabName()
        {
            // Create the hash table.
            Hashtable h = new Hashtable(_tc.Controls.Count);
            // Add all control names.
            foreach (Control c in _tc.Controls)
            {
                // The indexer overwrites, so pages that share a name do not throw the way
                // Hashtable.Add would. A sited page's name is its site's, which is where Mono
                // keeps it.
                h[c.Site != null ? c.Site.Name : c.Name] = null;
            }

            // Now walk from 1..n until we find a value not in use, here or by any other
            // component of the design, such as another tab control's page.
            IContainer container = _tc.Site != null ? _tc.Site.Container : null;
            int i = 1;
            // The lowest unused number wins. With tabPage1 and tabPage3 present, this returns
            // tabPage2.
            while (h.ContainsKey("tabPage" + i) || (container != null && container.Components["tabPage" + i] != null))
            {
                i++;
            }

            return "tabPage" + i;
        }
        #endregion
    }
}
