/*
 * Gives design-time support to ExodusTabControl: Add Tab and Remove Tab verbs, a Remove Tab verb
 * that is enabled only while the control has children, a designer selection that follows the
 * selected tab, and clicks on tab headers that reach the control. Initialize must run first,
 * because it stores the control in tc and builds the verbs that every other member uses. Pages are
 * created and destroyed through the designer host, and each change is reported as a SelectedIndex
 * change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

#pragma warning disable 1591

namespace Zalvetor.Exodus.UI.Controls.Design
{
    public class ExodusTabControlDesigner : ParentControlDesigner
    {
        private DesignerVerb addTabVerb;
        private DesignerVerb removeTabVerb;
        private DesignerVerbCollection verbs;
        private ExodusTabControl tc;

        /// <summary>
        /// If the component is of the wrong type, the error is shown and base initialisation is
        /// skipped, so tc stays null and no verbs are built.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            tc = component as ExodusTabControl;
            if (tc == null)
            {
                DisplayError(new ArgumentException("Tried to use the ExodusTabControlDesigner with a class that does not inherit from ExodusTabControl.", "component"));
                return;
            }

            tc.ControlAdded += tc_ControlsChange;
            tc.ControlRemoved += tc_ControlsChange;
            tc.TabChanged += tc_TabChanged;

            addTabVerb = new DesignerVerb("Add Tab", AddTab);
            removeTabVerb = new DesignerVerb("Remove Tab", RemoveTab);

            verbs = new DesignerVerbCollection
                        {
                            addTabVerb,
                            removeTabVerb
                        };

            // removeTabVerb must exist before this call, because UpdateVerbs reads it.
            UpdateVerbs();

            base.Initialize(component);
        }

        /// <summary>
        /// When the control switches tabs, the new page becomes the only selected component in the
        /// designer; nothing happens without a selection service.
        /// </summary>
        private void tc_TabChanged(object sender, EventArgs e)
        {
            var service = (ISelectionService)GetService(typeof(ISelectionService));

            if (service == null)
                return;

            service.SetSelectedComponents(new object[] {tc.SelectedTab});
        }

        private void tc_ControlsChange(object sender, ControlEventArgs e)
        {
            UpdateVerbs();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            var service = (ISelectionService)GetService(typeof(ISelectionService));
            if (service == null)
                return;

            // Loop through the selected components and check if they are on any pages
            ICollection comps = service.GetSelectedComponents();
            foreach (object comp in comps)
            {
                // If the component has a ExodusTabPage as its parent, select it
                ExodusTabPage page = GetTabPageOfComponent(comp);
                // Only a page owned directly by this control is selected, and the first such
                // selected component wins.
                if (page != null && page.Parent == tc)
                {
                    tc.SelectedTab = page;
                    break;
                }
            }
        }

        private void UpdateVerbs()
        {
            removeTabVerb.Enabled = tc.Controls.Count != 0;
        }

        public override DesignerVerbCollection Verbs
        {
            get { return verbs; }
        }

        public override bool CanParent(Control control)
        {
            // Only pages and the button panel can be dropped onto the control in the designer.
            return control is ExodusTabPage || control is RoundedTabControlButtonPanel;
        }

        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            String[] propNames = { "SelectedIndex" };
            Attribute[] empty = new Attribute[0];

            for (int i = 0; i < propNames.Length; i++)
            {
                PropertyDescriptor prop = (PropertyDescriptor)properties[propNames[i]];
                if (prop != null)
                {
                    // Replaces SelectedIndex with a descriptor built for the designer type with no
                    // extra attributes; if the property is absent, it is left as it is.
                    properties[propNames[i]] = TypeDescriptor.CreateProperty(typeof(ExodusTabControlDesigner), prop, empty);
                }
            }
        }

        protected override bool GetHitTest(Point point)
        {
            // The point arrives in screen coordinates; returning true over a tab header lets the
            // control handle the click, so tabs can be switched in the designer.
            return tc.TabHitTest(tc.PointToClient(point)) != null;
        }

        /// <summary>
        /// Walks up the parent chain to the nearest page, so a page returns itself, while a
        /// non-control or a control with no page ancestor gives null.
        /// </summary>
        internal static ExodusTabPage GetTabPageOfComponent(object comp)
        {
            if (!(comp is Control))
                return null;

            var control = (Control)comp;
            while (control != null && !(control is ExodusTabPage))
                control = control.Parent;

            return (ExodusTabPage)control;
        }

        public override void DoDefaultAction()
        {
            // Do nothing, but prevent double-clicking each tab page from changing the text.
        }

        // verb command that adds a page to the end of the tabs
        private void AddTab(object sender, EventArgs ea)
        {
#pragma warning disable 618
            IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));
#pragma warning restore 618
            if (dh == null)
                return;

            var old = tc.SelectedIndex;

            string tabName = GetNewTabName();
            // Creating the page through the host sites it on the design surface under the unique
            // name.
            ExodusTabPage newPage = (ExodusTabPage)dh.CreateComponent(typeof(ExodusTabPage), tabName);
            newPage.Text = tabName;
            RaiseComponentChanging(TypeDescriptor.GetProperties(Control)["SelectedIndex"]);
            tc.Controls.Add(newPage);
            tc.SelectedTab = newPage;

            RaiseComponentChanged(TypeDescriptor.GetProperties(Control)["SelectedIndex"], old, tc.SelectedIndex);
        }

        // verb command that removes the selected page
        private void RemoveTab(object sender, EventArgs ea)
        {
#pragma warning disable 618
            IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));
#pragma warning restore 618
            if (dh == null)
                return;

            var old = tc.SelectedIndex;
            // -1 means no tab is selected, so there is nothing to remove.
            if (old == -1)
                return;

            ExodusTabPage selectedPage = tc.SelectedTab;
            RaiseComponentChanging(TypeDescriptor.GetProperties(Control)["SelectedIndex"]);
            tc.Controls.Remove(selectedPage);
            // The page is detached first and then destroyed through the host, so it also leaves
            // the design surface.
            dh.DestroyComponent(selectedPage);

            RaiseComponentChanged(TypeDescriptor.GetProperties(Control)["SelectedIndex"], old, tc.SelectedIndex);
        }


        private string GetNewTabName()
        {
            var names = new Dictionary<string, object>(tc.Controls.Count);

            foreach (Control c in tc.Controls)
            {
                names[c.Name] = null;
            }

            if (tc.Site != null && tc.Site.Container != null)
            {
                foreach (IComponent comp in tc.Site.Container.Components)
                {
                    if (comp.Site != null && comp.Site.Name != null)
                        names[comp.Site.Name] = null;
                }
            }

            // Picks the smallest free number from 1; with tabPage1 and tabPage3 present, the
            // result is tabPage2. The dictionary serves as a set of names, so duplicate names do
            // no harm.
            var i = 1;
            while (names.ContainsKey("tabPage" + i)) i++;

            return "tabPage" + i;
        }
    }
}
#pragma warning restore 1591
