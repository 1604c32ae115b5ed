/*
 * Runs CalderixCom end to end through the USB plugin against the adapters UsbStand sets up, each
 * named by a serial and a comma-separated list of the device addresses that answer on it. Each
 * test builds a stand, connects with node discovery on or off, then drives scans, sends, plug
 * events or configuration dialogs. Until waits for events raised on the communication threads, and
 * the stand is disposed at the end of each using block. Lists filled from event handlers are
 * locked because those handlers run on other threads.
 */
using Calderix.Communication;
using Calderix.Communication.Commands;
using Calderix.Communication.Types;
using Calderix.Communication.Usb;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Calderix.Tests.UsbStand;

namespace Calderix.Tests
{
    /// <summary>
    /// The jobs through CalderixCom with the USB plugin beside the test program, on the FTDI
    /// stand-in's adapters.
    /// </summary>
    public class PluginTests
    {
        [Fact]
        public void ConnectMakesANodeForTheAdapter()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(true);

                ComNodeInfo node = Assert.Single(com.GetNodeInfoList());
                // A node found by discovery prints with a trailing *, unlike the configured nodes
                // in the next test.
                Assert.Equal("CalteZa USB FC000001 *", node.ToString());
                Assert.True(com.StatusOk());
            }
        }

        [Fact]
        public void ConnectAddsTheNodesOfCaltezaXmlAttachedOrNot()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(stand.ConfigFile));
                // The config turns discovery off and lists two nodes, only the first of which has
                // an adapter on the stand.
                File.WriteAllText(stand.ConfigFile, "<calteza_config discover=\"false\">"
                    + "<node plugin=\"CalteZa USB\" active=\"true\" description=\"Rack\" serial=\"FC000001\"/>"
                    + "<node plugin=\"CalteZa USB\" active=\"true\" serial=\"FC000009\"/></calteza_config>");

                CalderixCom com = stand.Connect(true);

                // Both configured nodes are listed in file order with the description in
                // parentheses, but only the attached serial is Active; StatusOk still holds with
                // one node absent.
                Assert.Equal(new[] { "CalteZa USB FC000001 (Rack) True", "CalteZa USB FC000009 False" },
                    com.GetNodeInfoList().Select(n => n + " " + n.Active));
                Assert.True(com.StatusOk());
            }
        }

        [Fact]
        public void QueryFindsTheAnsweringAddressesOnly()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1,2")))
            {
                CalderixCom com = stand.Connect(true);
                List<int> found = new List<int>();
                // Each answering address is recorded from NewDevice.
                com.NewDevice += (s, e) => { lock (found) found.Add(e.DeviceStatus.DeviceAddr); };

                // Scans addresses 1 through 3, of which only 1 and 2 answer on this adapter.
                com.Query(1, 3);

                Until(() => com.GetQueryCount() == 0 && found.Count == 2, "the scan");
                // The scan of 3 is sent last; its answer would come within its 60 ms timeout.
                Thread.Sleep(200);
                Assert.Equal(new[] { 1, 2 }, found.OrderBy(a => a));
                // Address 3 never answered, so it is still free.
                Assert.True(com.IsDeviceAddrFree(3));
            }
        }

        [Fact]
        public void AnAddressAnsweringOnASecondNodeGivesANotification()
        {
            // Both adapters answer address 1, so the scan meets the same address on two nodes.
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1"), Adapter("FC000002", "1")))
            {
                CalderixCom com = stand.Connect(true);
                List<string> notes = new List<string>();
                com.Notification += (s, e) => { lock (notes) notes.Add(e.Message); };

                com.Query(1, 1);

                Until(() => notes.Count == 1, "the notification");
                // Either serial may be named in the message, so only the common prefix is checked.
                Assert.StartsWith("Device ID 1 found on FC00000", notes[0]);
            }
        }

        [Fact]
        public void SetVolumeThenGetVolumeReceivesTheValueSet()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(true);
                stand.Find(1, 1);
                // The read's id is taken first and the set gets the next one, so the handler can
                // pick out the read's reply.
                int readId = com.GetNextSendId();
                DecodedVolume read = null;
                int timeouts = 0;
                com.DataReceived += (s, e) => { if (e.Data.SendId == readId) read = (DecodedVolume)e.DecodedData; };
                com.DataTimeout += (s, e) => timeouts++;

                Volume volume = new Volume(1, 2, 0, -6.5, 0);
                com.Send(volume, 2, com.GetNextSendId());
                // With Readback set, the second Send of the same Volume reads the value back
                // instead of setting it.
                volume.Readback = true;
                com.Send(volume, 2, readId);

                Until(() => read != null, "the volume");
                Assert.True(read.DataValid);
                Assert.Equal(-6.5, read.Volume.Gain);
                // An answered package does not also time out, which would hold back the next one.
                Assert.Equal(0, timeouts);
            }
        }

        [Fact]
        public void DeviceStatusChangesWhenTheDeviceGoesOfflineAndComesBack()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(true);
                ComDeviceStatus status = null;
                List<string> changes = new List<string>();
                com.NewDevice += (s, e) => status = e.DeviceStatus;
                // Each change records whether the sender is the status object NewDevice handed out
                // and its Online state, so the same object is shown to go offline and come back.
                com.DeviceStatusChanged += (s, e) => { lock (changes) changes.Add((s == status) + " " + ((ComDeviceStatus)s).Online); };
                stand.Find(1, 1);

                // Re-attaching the adapter with no answering addresses takes device 1 off the bus;
                // QueryNodes picks up the new setting and the GetVolume then goes unanswered.
                stand.Attach(Adapter("FC000001", ""));
                com.QueryNodes();
                com.Send(new GetVolume(1, 1, 3));
                Until(() => changes.Count == 1, "the device to go offline");

                // With address 1 answering again, the device comes back after the next QueryNodes
                // without another send.
                stand.Attach(Adapter("FC000001", "1"));
                com.QueryNodes();
                Until(() => changes.Count == 2, "the device to come back");
                Assert.Equal(new[] { "True False", "True True" }, changes);
            }
        }

        [Fact]
        public void APacketToAnAbsentDeviceTimesOutThenIsCanceled()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1,2")))
            {
                CalderixCom com = stand.Connect(true);
                stand.Find(1, 2);
                // Device 2 leaves the bus; the stand-in reads its setting again at the enumeration.
                stand.Attach(Adapter("FC000001", "1"));
                com.QueryNodes();
                int id = com.GetNextSendId();
                List<string> events = new List<string>();
                // Both handlers filter on this package's id and record the order of the two
                // events.
                com.DataTimeout += (s, e) => { if (e.SendId == id) lock (events) events.Add("timeout"); };
                com.DataCanceled += (s, e) => { if (e.SendId == id) lock (events) events.Add("canceled"); };

                com.Send(new GetVolume(2, 1, 0, id));

                Until(() => events.Count == 2, "the cancel");
                // The unanswered package first times out and only afterwards is canceled.
                Assert.Equal(new[] { "timeout", "canceled" }, events);
            }
        }

        /// <summary>
        /// A package without data cannot be framed; it times out, and the send thread goes on.
        /// </summary>
        [Fact]
        public void APackageThatCannotBeFramedTimesOutAndSendingGoesOn()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(true);
                stand.Find(1, 1);
                List<int> done = new List<int>();
                com.DataCanceled += (s, e) => { lock (done) done.Add(e.SendId); };
                com.DataReceived += (s, e) => { lock (done) done.Add(e.Data.SendId); };

                // Each package must end in DataCanceled or DataReceived; the second one arriving
                // shows the send thread went on past the first.
                com.Send(new NoData(1, 9101));
                com.Send(new GetVolume(1, 1, 0, 9102));

                Until(() => done.Contains(9101) && done.Contains(9102), "both packages");
            }
        }

        private class NoData : DataPackage
        {
            public NoData(int deviceAddr, int sendId)
                : base(deviceAddr, 0x30, 0, 0, (byte[])null, 0, sendId)
            {
            }
        }

        [Fact]
        public void AParkedDeviceComesBackWhenItAnswers()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(true);

                // The device is registered as offline by hand, not found by a scan; once it
                // answers on the attached adapter it goes online with that adapter's serial as
                // NodeName.
                ComDeviceStatus status = com.AddOfflineDevice(1, 0x1000);

                Assert.False(status.Online);
                Until(() => status.Online, "the device");
                Assert.Equal("FC000001", status.NodeName);
            }
        }

        [Fact]
        public void TheConfigurationDialogWritesCaltezaXmlAndThePluginNodeFollows()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(true);
                ComNodeInfo node = com.GetNodeInfoList().Single();
                List<string> seen = new List<string>();

                Drive("CalteZa Node Configuration", () => { com.Configure(); return 0; }, form =>
                {
                    DataGridView grid = Controls<DataGridView>(form).Single();
                    foreach (bool enabled in new[] { false, true })
                    {
                        // The user ticks Enabled and keeps the discovered node, then applies.
                        grid.Rows[0].Cells[0].Value = enabled;
                        grid.Rows[0].Cells[5].Value = "";
                        Click(form, "Apply");
                        // Each pass records whether node.Active follows the checkbox and whether
                        // calteza.xml holds the node with the matching active attribute.
                        seen.Add(node.Active + " " + File.ReadAllText(stand.ConfigFile).Contains("active=\"" + enabled.ToString().ToLower() + "\" serial=\"FC000001\""));
                    }
                    // Removing the row and confirming with OK drops the node from CalderixCom and
                    // from the file, as the asserts after the dialog check.
                    grid.Rows.RemoveAt(0);
                    Click(form, "OK");
                });

                Assert.Equal(new[] { "False True", "True True" }, seen);
                Assert.Empty(com.GetNodeInfoList());
                Assert.DoesNotContain("FC000001", File.ReadAllText(stand.ConfigFile));
            }
        }

        [Fact]
        public void TheConfigurationDialogShowsANodeThatComesUpOnAnotherThreadOnce()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(true);
                List<string> rows = new List<string>();

                Drive("CalteZa Node Configuration", () => { com.Configure(); return 0; }, form =>
                {
                    DataGridView grid = Controls<DataGridView>(form).Single();
                    // A second adapter's node comes up, and its status updates arrive, on another
                    // thread while the dialog's thread is busy.
                    stand.Attach(Adapter("FC000001", "1"), Adapter("FC000002", ""));
                    // Joining means the new node and its updates arrive while the dialog's thread
                    // is held in this callback.
                    Thread comm = new Thread(() => { com.QueryNodes(); com.Open(); });
                    comm.Start();
                    comm.Join();
                    Until(() => grid.Rows.Count >= 2, "the new node");
                    // DoEvents runs the updates still waiting for the dialog's thread, so a
                    // duplicate row for the new node would appear before the rows are read.
                    Application.DoEvents();
                    rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
                    Click(form, "Cancel");
                });

                // One row per adapter: the new node shows once despite its status updates.
                Assert.Equal(new[] { "FC000001", "FC000002" }, rows);
            }
        }

        [Fact]
        public void TheNodeFormReturnsTheCheckedAdaptersAndNoneOnCancel()
        {
            using (new UsbStand(Adapter("FC000001", "1"), Adapter("FC000002", "")))
            {
                UsbComProvider plugin = new UsbComProvider();
                string title = "Add CalteZa USB nodes";

                List<ComNodeInfo> added = Drive(title, plugin.CreateNodesForm, form =>
                {
                    // Index 1 is the second adapter, FC000002, as the result below confirms.
                    Controls<CheckedListBox>(form).Single().SetItemChecked(1, true);
                    Click(form, "OK");
                });
                List<ComNodeInfo> canceled = Drive(title, plugin.CreateNodesForm, form =>
                {
                    Controls<CheckedListBox>(form).Single().SetItemChecked(0, true);
                    // A checked item is ignored when the form is canceled.
                    Click(form, "Cancel");
                });

                Assert.Equal("CalteZa USB FC000002", Assert.Single(added).ToString());
                Assert.Empty(canceled);
            }
        }

        [Fact]
        public void UsbArrivalAndRemovalAddAndClearTheNode()
        {
            using (UsbStand stand = new UsbStand())
            {
                CalderixCom com = stand.Connect(true);
                Assert.Empty(com.GetNodeInfoList());

                stand.Attach(Adapter("FC000001", "1"));
                // Attach changes what the stand lists and Plug raises the arrival; the node list
                // is checked right away, without Until.
                stand.Plug(Arrival);
                Assert.Equal("FC000001", com.GetNodeInfoList().Single().Name);

                // An empty Attach leaves no adapters, so the removal clears the node.
                stand.Attach();
                stand.Plug(Removal);
                Assert.Empty(com.GetNodeInfoList());
            }
        }

        [Fact]
        public void CloseAndOpen()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(true);
                ComNodeInfo node = com.GetNodeInfoList().Single();

                com.Close();
                // Close deactivates the node as well as the overall status; Open restores both on
                // the same node object.
                Assert.False(com.StatusOk() || node.Active);

                com.Open();
                Assert.True(com.StatusOk() && node.Active);
            }
        }

        [Fact]
        public void WithDiscoveryOffOnlyQueryNodesAfterSwitchingItOnAddsTheNode()
        {
            using (UsbStand stand = new UsbStand(Adapter("FC000001", "1")))
            {
                CalderixCom com = stand.Connect(false);
                // Switching discovery on does not add the node by itself; only the following
                // QueryNodes does, marking it as discovered.
                com.DiscoverNodes = true;
                Assert.Empty(com.GetNodeInfoList());

                com.QueryNodes();
                Assert.True(com.GetNodeInfoList().Single().Discovered);
            }
        }
    }
}
