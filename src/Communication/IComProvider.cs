/*
 * Defines the contract for a communication backend. An implementation sets itself up and runs,
 * toggles node discovery, reacts to USB arrival and removal, lists, loads, adds, removes and
 * queries nodes, raises node and status events, and shuts down.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace Calderix.Communication
{
	public interface IComProvider
	{
		bool Init();
		void Run();
		void EnableDiscoverNodes();
		void DisableDiscoverNodes();
		void UsbDeviceArrived();
		void UsbDeviceRemoved();
		List<ComNode> GetNodes();
		event NodeChangedEventHandler NewNode;
		event NodeChangedEventHandler ClearNode;
		event System.EventHandler StatusChanged;

		ComNodeInfo LoadNode(XmlTextReader xml);
		List<ComNodeInfo> CreateNodesForm();
		void AddNode(ComNodeInfo comNodeInfo);
		void RemoveNode(ComNodeInfo comNodeInfo);
		void QueryNodes();
		void Shutdown();
	}
}
