/*
 * Tests the device tree control, a few forms' designer resources, one fixed database path and the
 * JY label text box, each apart from the running main window. The two tree tests give a
 * CustomTreeListView the same DisplayName column and DeviceNode child getters. The first runs on
 * the UI thread inside a shown form, over the project's own root nodes. The second uses a tree
 * with no form and nodes built by hand.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BELDEVIA.Model;
using BELDEVIA.UserControls;
using BrightIdeasSoftware;
using Xunit;

namespace BELDEVIA.Tests
{
    public class UiPiecesTests
    {
        /// <summary>
        /// Returns the text of each row the list shows, top to bottom; for the trees here that is
        /// each visible node's DisplayName.
        /// </summary>
        private static string[] Rows(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>The device tree as DeviceView wires it, over the project's own root nodes.</summary>
        [Fact]
        public void DeviceTreeShowsTheRootNodesAndExpandsThem()
        {
            UiThread.Do(() =>
            {
                // Showing the form and pumping its messages gives the tree a handle before Roots
                // is read, as it would have inside DeviceView.
                using (Form form = new Form())
                {
                    CustomTreeListView tree = new CustomTreeListView { Dock = DockStyle.Fill };
                    tree.Columns.Add(new OLVColumn { AspectName = "DisplayName" });
                    // The as-casts assume every row object is a DeviceNode; any other object would
                    // fail with a null reference here.
                    tree.CanExpandGetter = x => (x as DeviceNode).Child.Count > 0;
                    tree.ChildrenGetter = x => (x as DeviceNode).Child;
                    form.Controls.Add(tree);
                    form.Show();
                    Application.DoEvents();
                    // Before Roots is set, the tree reports an empty ArrayList rather than null.
                    Assert.Empty(Assert.IsType<ArrayList>(tree.Roots));

                    DeviceNode[] roots = DeviceNode.GetRootNodes();
                    ArrayList given = new ArrayList(roots);
                    tree.Roots = given;
                    // The tree keeps the very collection it was given, so code holding that list
                    // sees the same object the tree shows.
                    Assert.Same(given, tree.Roots);
                    Assert.Equal(new[] { "My System", "Remote System" }, Rows(tree));

                    tree.ExpandAll();
                    // After ExpandAll, row 1 is the first child of My System, which lies between
                    // the two roots.
                    Assert.Equal("All Devices", Rows(tree)[1]);
                    tree.SelectedObject = roots[0].Child[0];
                    Assert.Same(roots[0].Child[0], tree.SelectedObject);

                    // DeviceView cancels expansion by the row text while the tree is refreshing.
                    tree.Collapse(roots[0]);
                    tree.Collapse(roots[1]);
                    tree.Expanding += (s, e) => e.Canceled = e.Item.Text == "My System";
                    // The handler cancels on the row text, so this Expand leaves My System closed
                    // and the first two rows are still the two roots.
                    tree.Expand(roots[0]);
                    // Remote System stays open (with its units, once a refresh has found some).
                    Assert.Equal(new[] { "My System", "Remote System" }, Rows(tree).Take(2));
                    // The selected child went out of view when its parent collapsed, so the tree
                    // no longer reports it as selected.
                    Assert.Null(tree.SelectedObject);
                }
            });
        }

        /// <summary>DeviceView collapses a busy branch and later expands the whole tree again.</summary>
        [Fact]
        public void ExpandAllReopensABranchUnderAnOpenOne()
        {
            DeviceNode root = new DeviceNode("My System", NodeType.SystemRoot, null, null);
            DeviceNode devices = new DeviceNode("All Devices", NodeType.DeviceRoot, null, root);
            root.Child.Add(devices);
            devices.Child.Add(new DeviceNode("Chassis", NodeType.Chassis, null, devices));
            // With no form or handle, ExpandAll must still open every branch, including one that
            // Collapse shut beneath an open parent.
            using (CustomTreeListView tree = new CustomTreeListView())
            {
                tree.Columns.Add(new OLVColumn { AspectName = "DisplayName" });
                tree.CanExpandGetter = x => (x as DeviceNode).Child.Count > 0;
                tree.ChildrenGetter = x => (x as DeviceNode).Child;
                tree.Roots = new ArrayList { root };
                tree.ExpandAll();
                tree.Collapse(devices);
                Assert.Equal(new[] { "My System", "All Devices" }, Rows(tree));
                tree.ExpandAll();
                Assert.Equal(new[] { "My System", "All Devices", "Chassis" }, Rows(tree));
            }
        }

        /// <summary>The device tree's designer code loads its ImageList stream (the 35 images it names) and icon.</summary>
        [Fact]
        public void DeviceViewLoadsItsImageStream()
        {
            // The true argument lets Activator use a non-public constructor, so the view is built
            // without going through its usual access path.
            using (BELDEVIA.View.DeviceView view = (BELDEVIA.View.DeviceView)System.Activator.CreateInstance(typeof(BELDEVIA.View.DeviceView), true))
            {
                Assert.Equal(35, view.tvDevices.SmallImageList.Images.Count);
                Assert.True(view.tvDevices.SmallImageList.Images.ContainsKey("NetworkDeviceUpgrading"));
            }
        }

        /// <summary>Its designer code reads its icon and warning text from the form's resources and
        /// its button images from Properties.Resources.</summary>
        [Fact]
        public void FormWithPropertiesResourcesImagesConstructs()
        {
            // Record.Exception returns null only when construction and Dispose both ran without
            // throwing.
            Assert.Null(Record.Exception(() => new BELDEVIA.View.ManualUpgradeFirmware(new PeripheralInfo()).Dispose()));
        }

        [Fact]
        public void GallaDorDatabaseUsesTheResourcePostfix()
        {
            // The path is a fixed string, so this test needs no database on disk.
            Assert.Equal("/etc/GallaDor/DeviceInfo.db", BELDEVIA.Util.GallaDorDBAccess.DBFilePath);
        }

        /// <summary>Views find the JY control from the sender's Parent.</summary>
        [Fact]
        public void LabelTextBoxHandlerGetsTheInnerTextBox()
        {
            using (JYLabelTextBox box = new JYLabelTextBox())
            {
                object sender = null;
                box.TextBoxValueChanged = (s, e) => sender = s;
                box.TextBoxText = "192.168.0.2";
                // The sender is the inner TextBox, not the JYLabelTextBox; handlers reach the
                // composite control through the sender's Parent.
                Assert.Same(box, Assert.IsType<TextBox>(sender).Parent);
            }
        }
    }
}
